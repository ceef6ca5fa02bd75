using UnityEngine;

/// <summary>
/// The event points of the map. Points 0 to 5 are events that advance when won; point 6 is free
/// ride. Saved values replace the starting ones when the class loads.
/// </summary>
public static class LocationData {

	public class SpawnPoint {
		public int index;
		public GameType type;
		public GameDifficulty raceDifficulty;
		public GameDifficulty timeTrialDifficulty;
		public GameDifficulty interceptorDifficulty;
		/// <summary>
		/// The event's length in metres.
		/// </summary>
		public float distance;

		public SpawnPoint (int index, GameType type, float distance)
		{
			this.index = index;
			this.distance = distance;
			this.type = (GameType)PlayerPrefs.GetInt ("SpawnPoint" + index + "_type", (int)type);
			this.raceDifficulty = (GameDifficulty)PlayerPrefs.GetInt ("SpawnPoint" + index + "_raceDifficulty", (int)GameDifficulty.EASY);
			this.timeTrialDifficulty = (GameDifficulty)PlayerPrefs.GetInt ("SpawnPoint" + index + "_timeTrialDifficulty", (int)GameDifficulty.EASY);
			this.interceptorDifficulty = (GameDifficulty)PlayerPrefs.GetInt ("SpawnPoint" + index + "_interceptorDifficulty", (int)GameDifficulty.EASY);
		}

		/// <summary>
		/// The difficulty of the point's current type; free ride is always EASY.
		/// </summary>
		public GameDifficulty getDifficulty ()
		{
			switch (type) {
			case GameType.RACE:
				return raceDifficulty;
			case GameType.TIMETRIAL:
				return timeTrialDifficulty;
			case GameType.INTERCEPTOR:
				return interceptorDifficulty;
			default:
				return GameDifficulty.EASY;
			}
		}

		public void save ()
		{
			PlayerPrefs.SetInt ("SpawnPoint" + index + "_type", (int)type);
			PlayerPrefs.SetInt ("SpawnPoint" + index + "_raceDifficulty", (int)raceDifficulty);
			PlayerPrefs.SetInt ("SpawnPoint" + index + "_timeTrialDifficulty", (int)timeTrialDifficulty);
			PlayerPrefs.SetInt ("SpawnPoint" + index + "_interceptorDifficulty", (int)interceptorDifficulty);
			PlayerPrefs.Save ();
		}
	}

	public static SpawnPoint[] spawnPoints = new SpawnPoint[] {
		new SpawnPoint (0, GameType.RACE, 3000),
		new SpawnPoint (1, GameType.TIMETRIAL, 3500),
		new SpawnPoint (2, GameType.INTERCEPTOR, 4000),
		new SpawnPoint (3, GameType.RACE, 4500),
		new SpawnPoint (4, GameType.TIMETRIAL, 5000),
		new SpawnPoint (5, GameType.INTERCEPTOR, 6000),
		new SpawnPoint (6, GameType.FREE_RIDE, 0),
	};
}
