using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on "IAManagerObj". Each AI car adds itself in Start_Controller; every frame each one gets
/// AIUpdate, and those that report isDestroyed (or whose object is gone) are dropped.
/// </summary>
public class IAManager : MonoBehaviour
{
	public List<IAIControl> iaObjects = new List<IAIControl>();

	void Update()
	{
		for (int i = iaObjects.Count - 1; i >= 0; i--)
		{
			IAIControl iaObject = iaObjects[i];
			// A car destroyed with its object (a restarted event) is dropped without an update.
			if ((MonoBehaviour)iaObject == null)
			{
				iaObjects.RemoveAt(i);
				continue;
			}
			iaObject.AIUpdate();
			if (iaObject.isDestroyed())
			{
				iaObjects.RemoveAt(i);
			}
		}
	}
}
