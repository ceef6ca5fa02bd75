using System;

/// <summary>
/// Rewards from the Kiip service, asked through the Android activity.
/// </summary>
public static class KiipHelper {

	private static Action onKiipFailed;
	private static bool isFailurePending;

	/// <summary>
	/// Raised when the moment brings no reward. The service answers after the call, so a failure
	/// that comes before anyone listens reaches the next listener.
	/// </summary>
	public static event Action OnKiipFailed {
		add {
			onKiipFailed += value;
			if (isFailurePending) {
				isFailurePending = false;
				value();
			}
		}
		remove {
			onKiipFailed -= value;
		}
	}

	public static void saveMoment(string momentId)
	{
		int result = GameData.CallAndroidMethodCurrentActivity("saveMoment", momentId);
		if (result == 0) {
			if (onKiipFailed != null) {
				onKiipFailed();
			} else {
				isFailurePending = true;
			}
		}
	}
}
