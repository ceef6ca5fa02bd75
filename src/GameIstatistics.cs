using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The figures of the current game. reset() starts a new game; the game-over screens read the
/// figures and report them to the objectives.
/// </summary>
public static class GameIstatistics {

	/// <summary>
	/// A message for the in-game panel: type 0 is an event text, 1 an objective notice.
	/// </summary>
	public class EventInfoData {
		public int type;
		public string desc;

		public EventInfoData (int type, string desc)
		{
			this.type = type;
			this.desc = desc;
		}
	}

	public static float currentSpeed = 0;
	public static float raceTime = 0;
	public static float distance = 0;
	public static float highSpeedDistance = 0;
	public static float driftDistance = 0;
	public static float dirtyGroundDistance = 0;
	/// <summary>
	/// The distance at the last vehicle hit.
	/// </summary>
	public static float vehicleHitDistance = 0;

	public static int successCash = 0;
	public static int racePosition = 1;
	public static int nearMissCount = 0;
	public static int escapeCopCount = 0;
	public static int jumpCount = 0;
	public static int vehicleHitCount = 0;
	public static int rivalHitCount = 0;
	public static int eliminateCount = 0;

	/// <summary>
	/// Indexed by BaseCarControl.raceIndex.
	/// </summary>
	public static bool[] racersFinished = new bool[4];
	public static float[] racersFinishDistance = new float[4];

	public static bool rivalEscaped = false;
	public static bool isLevelUp = false;
	public static Transform lastEliminatedRacer;

	public static Queue<EventInfoData> eventDescQueue = new Queue<EventInfoData> ();

	public static void reset ()
	{
		currentSpeed = 0;
		raceTime = 0;
		distance = 0;
		highSpeedDistance = 0;
		driftDistance = 0;
		dirtyGroundDistance = 0;
		vehicleHitDistance = 0;
		successCash = 0;
		racePosition = 1;
		nearMissCount = 0;
		escapeCopCount = 0;
		jumpCount = 0;
		vehicleHitCount = 0;
		rivalHitCount = 0;
		eliminateCount = 0;
		racersFinished = new bool[4];
		racersFinishDistance = new float[4];
		rivalEscaped = false;
		isLevelUp = false;
		lastEliminatedRacer = null;
		eventDescQueue.Clear ();
	}

	/// <summary>
	/// The game's earnings: the result's cash plus pay for the distances and the counted feats.
	/// </summary>
	public static int getEarnedCash ()
	{
		return successCash + (int)(distance * 0.01f + highSpeedDistance * 0.02f + driftDistance * 0.05f)
			+ nearMissCount * 10 + escapeCopCount * 50 + jumpCount * 20;
	}

	public static void checkCollectCash ()
	{
		int earnedCash = getEarnedCash ();
		MissionControl.CheckGameTask (GameTaskTypes.COLLECT_CASH_INGANE, earnedCash);
		MissionControl.CheckGameTask (GameTaskTypes.COLLECT_CASH, earnedCash);
	}

	/// <summary>
	/// Reports the game's distances and counts to the objectives that are not about the result.
	/// </summary>
	public static void checkGameFigures ()
	{
		MissionControl.CheckGameTask (GameTaskTypes.DISTANCE, (int)distance);
		MissionControl.CheckGameTask (GameTaskTypes.DISTANCE_INGAME, (int)distance);
		MissionControl.CheckGameTask (GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME, (int)(distance - vehicleHitDistance));
		MissionControl.CheckGameTask (GameTaskTypes.HIT_TO_RIVAL, rivalHitCount);
		MissionControl.CheckGameTask (GameTaskTypes.DRIFTDISTANCE, (int)driftDistance);
		MissionControl.CheckGameTask (GameTaskTypes.DRIFTDISTANCE_INGAME, (int)driftDistance);
		MissionControl.CheckGameTask (GameTaskTypes.ESCAPE_COP, escapeCopCount);
		MissionControl.CheckGameTask (GameTaskTypes.JUMP, jumpCount);
		MissionControl.CheckGameTask (GameTaskTypes.JUMP_INGAME, jumpCount);
	}
}
