/*
 * Animates the player's cockpit each frame. The steering wheel eases toward the current steer
 * input, and the crackedObjects appear in stages as health falls. The speed and rpm needles and
 * the speed text follow the car. Start finds PlayerCarController and BaseCarControl on the root of
 * this object's hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteriorControl : MonoBehaviour
{
    public Transform steeringObj;
    public Transform speedGauge;
    public Transform rpmGauge;
    private PlayerCarController pControl;
    private BaseCarControl baseControl;

    public GameObject[] crackedObjects;

    public Text speedText;

    public float maxRpm;
    public float maxSpeed;

    //mem
    private float currentSteer;
  
    void Start()
    {
        pControl = transform.root.GetComponent<PlayerCarController>();
        baseControl = transform.root.GetComponent<BaseCarControl>();
    }

    void Update()
    {
        // Moves 30% of the way to the new steer each frame: from 0 with steer 1 it reads 0.3, then
        // 0.51; the wheel turns -50 degrees per unit.
        currentSteer = currentSteer * 0.7f + pControl.steer * 0.3f;
        steeringObj.localRotation = Quaternion.Euler(0, 0, currentSteer * -50);

        // Below 0.75 health shows object 0, below 0.5 adds 1 and 3, and below 0.25 adds 2; health
        // back at 0.75 or more hides all four. The array needs at least four entries.
        if(baseControl.health < 0.75f)
        {
            if(!crackedObjects[0].activeSelf)
            {
                crackedObjects[0].SetActive(true);
            }

            if (baseControl.health < 0.5f)
            {
                if (!crackedObjects[1].activeSelf)
                {
                    crackedObjects[1].SetActive(true);
                }

                if (!crackedObjects[3].activeSelf)
                {
                    crackedObjects[3].SetActive(true);
                }

                if (baseControl.health < 0.25f)
                {
                    if (!crackedObjects[2].activeSelf)
                    {
                        crackedObjects[2].SetActive(true);
                    }
                }

            }
        }
        else if(crackedObjects[0].activeSelf)
        {
            crackedObjects[0].SetActive(false);
            crackedObjects[1].SetActive(false);
            crackedObjects[2].SetActive(false);
            crackedObjects[3].SetActive(false);
        }
        
        updateGuages();
    }

    private void updateGuages()
    {
        if (speedGauge)
        {
            // Speed as a fraction of topSpeed, scaled by maxSpeed degrees; for example, half top
            // speed with maxSpeed 240 turns the needle to -120 around z.
            float newVal = (GameIstatistics.currentSpeed / pControl.topSpeed) * maxSpeed;
            speedGauge.localRotation = Quaternion.Euler(speedGauge.localEulerAngles.x, speedGauge.localEulerAngles.y, -newVal);
        }

        if(rpmGauge)
        {
            float newVal = PlayerCarController.engineRpm * maxRpm;
            rpmGauge.localRotation = Quaternion.Euler(rpmGauge.localEulerAngles.x, rpmGauge.localEulerAngles.y, -newVal);
        }
        
        if(speedText)
        {
            speedText.text = GameData.GetSpeedString(GameIstatistics.currentSpeed);
        }
    }
}
