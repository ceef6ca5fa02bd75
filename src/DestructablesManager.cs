using UnityEngine;

/// <summary>
/// Objects tagged "destructable" that the player drives through come loose and are removed a few
/// seconds later.
/// </summary>
public class DestructablesManager : MonoBehaviour
{
	private const float lifeTime = 4f;

	public static void DestructableTriggered(GameObject obj)
	{
		// An object comes loose once; after that it already has its body.
		if (obj.GetComponent<Rigidbody>() != null)
		{
			return;
		}
		Rigidbody playerBody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();

		Rigidbody body = obj.AddComponent<Rigidbody>();
		body.mass = 10f;
		// Knocked along the player's way, a little faster than the car and slightly up.
		body.velocity = playerBody.velocity * 1.2f + Vector3.up * 2f;
		body.angularVelocity = new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-5f, 5f));

		Object.Destroy(obj, lifeTime);
	}
}
