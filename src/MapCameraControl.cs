/*
 * Makes a top-down map camera follow the player during PLAY, keeping its own height; the
 * Player-tagged object is searched every late update until found.
 */
using UnityEngine;

public class MapCameraControl : MonoBehaviour
{
    Transform player;
    Transform trans;

    void Start()
    {
        trans = transform;
    }

    void LateUpdate()
    {
        if(GameData.CURRENT_GAME_STATE == GameState.PLAY)
        {
            if (!player)
            {
                if(GameObject.FindGameObjectWithTag("Player"))
                {
                    player = GameObject.FindGameObjectWithTag("Player").transform;
                }

            }
            else
            {
                followPlayer();
            }
        }
    }

    void followPlayer()
    {
        trans.position = new Vector3(player.position.x, trans.position.y, player.position.z);

        // Pitch 90 looks straight down, and the yaw copies the player's heading so the map turns
        // with the car.
        trans.localRotation = Quaternion.Euler(90, player.localRotation.eulerAngles.y, trans.localRotation.eulerAngles.z);
    }
}
