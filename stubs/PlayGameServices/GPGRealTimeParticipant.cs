// Stand-in for Play Game Services' GPGRealTimeParticipant: a player in a real-time room.
public class GPGRealTimeParticipant
{
	public string displayName;
	public string participantId;

	public GPGRealTimeParticipant(string participantId, string displayName)
	{
		this.participantId = participantId;
		this.displayName = displayName;
	}
}
