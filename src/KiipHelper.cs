using System;

/// <summary>
/// Rewards from the Kiip service, asked through the Android activity.
/// </summary>
public static class KiipHelper {

	/// <summary>
	/// Raised when the moment brings no reward.
	/// </summary>
	public static event Action OnKiipFailed;

	public static void saveMoment(string momentId)
	{
		int result = GameData.CallAndroidMethodCurrentActivity("saveMoment", momentId);
		if (result == 0 && OnKiipFailed != null) {
			OnKiipFailed();
		}
	}
}
