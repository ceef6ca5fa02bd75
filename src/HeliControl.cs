using UnityEngine;

/// <summary>
/// A police helicopter. currentHeliCount counts those in the scene; this version spawns none.
/// </summary>
public class HeliControl : MonoBehaviour
{
	public static int currentHeliCount;
}
