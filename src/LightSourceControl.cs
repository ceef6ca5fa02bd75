/*
 * Keeps this object 10 units above the player, shifted by xOffset and zOffset, and searches for
 * the Player-tagged object every frame until one exists.
 */
using UnityEngine;

public class LightSourceControl : MonoBehaviour
{
    Transform player;
    Transform trans;

    public float xOffset;
    public float zOffset;

    void Start()
    {
        trans = transform;
    }

    void Update()
    {
        if (player == null)
        {
            if(GameObject.FindGameObjectWithTag("Player"))
            {
                player = GameObject.FindGameObjectWithTag("Player").transform;
            }
        } else
        {
            trans.position = new Vector3(player.position.x + xOffset, player.position.y + 10, player.position.z + zOffset);
        }

    }
}
