/*
 * Destroys its own game object destroyTime seconds after Start.
 */
using UnityEngine;

public class ParticleDestroyControl : MonoBehaviour {
	public float destroyTime=2;
	void Start () {
		DestroyObject(gameObject,destroyTime);	
	}	
}
