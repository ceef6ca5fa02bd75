// Stand-in for the Play Game Services plugin: sign-in succeeds at once for a local player, scores and achievements are kept, no opponent ever joins; each call logs "[pgs] ...".
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PlayGameServices
{
	public const string localPlayerId = "local_player";

	public static event Action<string> authenticationSucceededEvent;
#pragma warning disable 0067 // no opponent ever joins, so it is never raised
	public static event Action<GPGRealTimeParticipant> realTimeParticipantJoinedEvent;
#pragma warning restore 0067

	// Best score per leaderboard, unlocked achievements, and steps per incremental achievement.
	public static Dictionary<string, long> scores = new Dictionary<string, long>();
	public static Dictionary<string, bool> achievements = new Dictionary<string, bool>();
	public static Dictionary<string, int> achievementSteps = new Dictionary<string, int>();

	public static void authenticate()
	{
		Debug.Log("[pgs] authenticate");
		// Sign-in succeeds at once with a fixed player id, unlike the real plugin, which signs in
		// asynchronously and can fail.
		if (authenticationSucceededEvent != null) authenticationSucceededEvent(localPlayerId);
	}

	public static void showLeaderboards() { Debug.Log("[pgs] showLeaderboards"); }
	public static void showLeaderboard(string leaderboardId) { Debug.Log("[pgs] showLeaderboard " + leaderboardId); }
	public static void showAchievements() { Debug.Log("[pgs] showAchievements"); }

	public static void submitScore(string leaderboardId, long score)
	{
		Debug.Log("[pgs] submitScore " + leaderboardId + " " + score);
		long best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Debug.Log("[pgs] unlockAchievement " + achievementId);
		achievements[achievementId] = true;
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Debug.Log("[pgs] incrementAchievement " + achievementId + " " + numSteps);
		int steps;
		achievementSteps.TryGetValue(achievementId, out steps);
		achievementSteps[achievementId] = steps + numSteps;
	}

	public static void createRealTimeRoomWithAutoMatch(int minAutoMatchPlayers, int maxAutoMatchPlayers)
	{
		// No room is made and no participant ever joins, so realTimeParticipantJoinedEvent is
		// never raised, unlike the real service.
		Debug.Log("[pgs] createRealTimeRoomWithAutoMatch " + minAutoMatchPlayers + " " + maxAutoMatchPlayers);
	}

	public static void leaveRoom() { Debug.Log("[pgs] leaveRoom"); }

	public static void sendReliableRealTimeMessageToAll(byte[] message)
	{
		Debug.Log("[pgs] sendReliableRealTimeMessageToAll " + Encoding.UTF8.GetString(message));
	}
}
