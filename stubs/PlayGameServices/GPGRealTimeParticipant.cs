// Stand-in for Play Game Services' GPGRealTimeParticipant: a player in a real-time room.
public class GPGRealTimeParticipant
{
	public string displayName;
}
