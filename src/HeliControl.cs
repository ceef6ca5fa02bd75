using UnityEngine;

/// <summary>
/// A police helicopter. currentHeliCount counts those in the scene; this version spawns none.
/// </summary>
public class HeliControl : MonoBehaviour
{
	public static int currentHeliCount;

	void Start()
	{
		currentHeliCount++;
	}

	void OnDestroy()
	{
		if (currentHeliCount > 0)
		{
			currentHeliCount--;
		}
	}
}
