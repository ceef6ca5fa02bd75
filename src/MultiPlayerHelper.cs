using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// A real-time two-player match through Play Game Services. States go to the opponent as the UTF8
/// text "state;time", time being Network.time in seconds.
/// </summary>
public static class MultiPlayerHelper {

	public const int MP_STATE_NOT_READY = 0;
	public const int MP_STATE_READY = 1;

	public const CarType INTERCEPTOR_AS_RIVAL = CarType.RIVAL;

	/// <summary>
	/// The side this player takes in a multiplayer interceptor event.
	/// </summary>
	public static CarType currentInterceptorAs = INTERCEPTOR_AS_RIVAL;

	public static int MP_YOUR_CURRENT_STATE = MP_STATE_NOT_READY;
	public static int MP_OTHER_CURRENT_STATE = MP_STATE_NOT_READY;

	/// <summary>
	/// The opponent's reported health, 1 until it reports.
	/// </summary>
	public static float otherDamageCount = 1;
	public static bool isGameInMultiPlayer;
	public static bool otherIsDrifting;
	public static double otherDelay;
	public static double otherLastStateTime;

	/// <summary>
	/// Null until an opponent joins the room.
	/// </summary>
	public static GPGRealTimeParticipant opponentParticipant;

	static MultiPlayerHelper()
	{
		PlayGameServices.realTimeParticipantJoinedEvent += onParticipantJoined;
	}

	private static void onParticipantJoined(GPGRealTimeParticipant participant)
	{
		opponentParticipant = participant;
		isGameInMultiPlayer = true;
	}

	/// <summary>
	/// Opens a room for one opponent; the match starts when one joins.
	/// </summary>
	public static void startQuickMatch()
	{
		PlayGameServices.createRealTimeRoomWithAutoMatch(1, 1);
	}

	public static void cancelMultiplayer()
	{
		PlayGameServices.leaveRoom();
		isGameInMultiPlayer = false;
		opponentParticipant = null;
		MP_OTHER_CURRENT_STATE = MP_STATE_NOT_READY;
		otherDamageCount = 1;
		otherIsDrifting = false;
		otherDelay = 0;
		otherLastStateTime = 0;
	}

	public static void sendRealTimeMessageSTATE(int state)
	{
		string message = state + ";" + Network.time.ToString(CultureInfo.InvariantCulture);
		PlayGameServices.sendReliableRealTimeMessageToAll(Encoding.UTF8.GetBytes(message));
	}
}
