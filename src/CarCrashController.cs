/*
 * Turns a car's collisions and trigger contacts into game effects. Each box-collider collision is
 * scaled into a 0–1 crash factor, and healthControl lowers health by game-mode rules. For the
 * player in PLAY state, the code also raises OnCarCrash, counts hits in GameIstatistics, shakes
 * the camera and spawns crash particles. Start caches BaseCarControl, the loaded prefabs and, for
 * the player, the camera effect and a damage particle, and the handlers below rely on those
 * caches. OnTriggerEnter and OnTriggerExit share a vehicle-hit snapshot to detect near misses, and
 * several paths switch the game to GAMOVERPREPARE.
 */
using UnityEngine;

public class CarCrashController : MonoBehaviour
{
    // Invoked for every collision of the player's car during play.
    public delegate void CarCrashAction();
    public static event CarCrashAction OnCarCrash;

	private CameraMotionEffectControl camEffect;
    private GameObject crashParticlePrefab;
    private GameObject smallCrashParticlePrefab;
    private GameObject hitGroundParticlePrefab;
    private BaseCarControl baseCarControl;
    private PlayerCarController playerCarControl;
    public ParticleSystem damageParticle;
    private RouteManager routeManager;
    /// <summary>
    /// True while the player car was airborne on an earlier frame; Update clears it on the first
    /// grounded frame so the landing particles fire once per landing.
    /// </summary>
    private bool isFlyed;
    /// <summary>
    /// Id of the last vehicle counted as hit, so repeated contacts with the same vehicle add to
    /// vehicleHitCount only once; only the latest one is kept, so alternating between two vehicles
    /// counts every switch.
    /// </summary>
    private int lastVehicleHitInstanceId;
    /// <summary>
    /// vehicleHitCount as read when the player entered a vehicle's trigger; OnTriggerExit compares
    /// against it to tell a near miss from a hit.
    /// </summary>
    private int oldVehicleHitCount;

    void Start()
    {
        baseCarControl = GetComponent<BaseCarControl>();
        crashParticlePrefab = Resources.Load<GameObject>("Prefabs/crashParticlePrefab");
        

        //Set only for player
        if (baseCarControl.carType == CarType.PLAYER)
        {
            playerCarControl = GetComponent<PlayerCarController>();
            camEffect = GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<CameraMotionEffectControl>();
            smallCrashParticlePrefab = Resources.Load<GameObject>("Prefabs/smallCrashParticlePrefab");
            hitGroundParticlePrefab = Resources.Load<GameObject>("Prefabs/hitGroundParticlePrefab");

            //Setup damage particles
            GameObject damageParticlePrefabsystem = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/damageParticlePrefab"), Vector3.zero, Quaternion.identity);
            damageParticlePrefabsystem.transform.parent = baseCarControl.transform;
            // Mounted 1 unit up and carHeight along local z; emission starts disabled.
            damageParticlePrefabsystem.transform.localPosition = new Vector3(0, 1f, baseCarControl.carHeight);
            damageParticle = damageParticlePrefabsystem.GetComponentInChildren<ParticleSystem>();
            damageParticle.enableEmission = false;
        }

        //Set only for game
        if (GameData.GetCurrentScene() == GameScenes.GAME)
        {
            // routeManager stays null outside the GAME scene, so the node handling in
            // OnTriggerEnter depends on that scene.
            routeManager = GameObject.FindGameObjectWithTag("routeManager").transform.GetComponent<RouteManager>();
        }
    }

    void Update()
    {
        if (baseCarControl.carType == CarType.PLAYER)
        {
            if (PlayerCarController.isFlying)
            {
                isFlyed = true;
            } else
            {
                // On the first grounded frame after flying, two ground-hit particles spawn at
                // -carWidth and +carWidth on local x, 0.25 up, parented so they move with the car.
                if (isFlyed)
                {
                    isFlyed = false;
                    // GAMOVERPREPARE is included so a landing still shows its effect while game
                    // over is being prepared.
                    if (GameData.CURRENT_GAME_STATE == GameState.PLAY || GameData.CURRENT_GAME_STATE == GameState.GAMOVERPREPARE)
                    {
                        GameObject hitGroundParticleSystem = (GameObject)Instantiate(hitGroundParticlePrefab, Vector3.zero, Quaternion.identity);
                        hitGroundParticleSystem.transform.parent = transform;
                        hitGroundParticleSystem.transform.localPosition = new Vector3(-baseCarControl.carWidth, 0.25f, 0f);
                        hitGroundParticleSystem.transform.localRotation = Quaternion.Euler(0, transform.localRotation.y, 0);

                        hitGroundParticleSystem = (GameObject)Instantiate(hitGroundParticlePrefab, Vector3.zero, Quaternion.identity);
                        hitGroundParticleSystem.transform.parent = transform;
                        hitGroundParticleSystem.transform.localPosition = new Vector3(baseCarControl.carWidth, 0.25f, 0f);
                        hitGroundParticleSystem.transform.localRotation = Quaternion.Euler(0, transform.localRotation.y, 0);
                    }
                }
            }
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        if (enabled)
        {
            if (coll.contacts.Length > 0)
            {
                // Only contacts on a box collider of this car count; collisions whose first
                // contact is on another collider type of this car do nothing here.
                if (coll.contacts[0].thisCollider is BoxCollider)
                {
                    // Example: a 30 unit/s impact gives 30*0.02 = 0.6. A head-on hit (dot with the
                    // normal ±1) keeps clamp01(1.1) = 1, so the result stays 0.6, while a sliding
                    // hit (dot 0) multiplies by 0.1, giving 0.06. Speeds of 50 or more saturate
                    // the base at 1.
                    float crashFactor = Mathf.Clamp01(coll.relativeVelocity.magnitude * 0.02f);	// base hit strength. just arbitary.
                    crashFactor *= Mathf.Clamp01(0.1f + Mathf.Abs(Vector3.Dot(coll.relativeVelocity.normalized, coll.contacts[0].normal)));

                    // Damage is applied for every car type and in every game state, before the
                    // player-only effects below.
                    healthControl(crashFactor, coll.transform.tag, coll.contacts[0].normal);

                    if (baseCarControl.carType == CarType.PLAYER)
                    {

                        if (GameData.CURRENT_GAME_STATE == GameState.PLAY)
                        {
                            //Call on car crash event by game
                            if (OnCarCrash != null)
                            {
                                OnCarCrash();
                            }

                            if (coll.transform.tag.Equals("vehicle") && coll.transform.GetInstanceID() != lastVehicleHitInstanceId)
                            {
                                lastVehicleHitInstanceId = coll.transform.GetInstanceID();
                                GameIstatistics.vehicleHitCount++;
                                GameIstatistics.vehicleHitDistance = GameIstatistics.distance;
                                PlayerCarController.holdVelocity = true;

                                if (GameData.isSocialEnabled)
                                {
                                    PlayGameServices.incrementAchievement("YOUR_ACHIEVEMENT_ID", 1);
                                }
                            }

                            if (coll.transform.tag.Equals("rival"))
                            {
                                GameIstatistics.rivalHitCount++;
                            }

                            // Health is read after healthControl has already applied this
                            // collision's damage, so the hit that empties health is the one that
                            // starts game over.
                            if (baseCarControl.health <= 0)
                            {
                                GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
                            }

                            // camEffect is cached only for the player, and this branch only runs
                            // for the player.
                            camEffect.setCrashEffect(crashFactor);

                            // crashFactor above 0.5 picks the big particle and crash sound type 0,
                            // otherwise the small particle and type 1; with the example above, 0.6
                            // is hard and 0.06 is slow.
                            Vector3 pos = coll.contacts[0].point;
                            GameObject systemGameObject = null;
                            float yRot = 0;
                            //Hard crash
                            if (crashFactor > 0.5f)
                            {
                                // Destructable targets get no particle but still set the crash
                                // sound type.
                                if (!coll.transform.tag.Equals("destructable"))
                                {
                                    systemGameObject = (GameObject)Instantiate(crashParticlePrefab, pos, Quaternion.identity);
                                }
                                PlayerCarSoundController.crashType = 0;
                                //Slow crash
                            }
                            else
                            {
                                
                                if (!coll.transform.tag.Equals("destructable"))
                                {
                                    systemGameObject = (GameObject)Instantiate(smallCrashParticlePrefab, pos, Quaternion.identity);
                                }

                                PlayerCarSoundController.crashType = 1;

                                // While reversing (negative throttle), the small-crash particle is
                                // turned 180 degrees about y.
                                if (playerCarControl.throttle < 0)
                                {
                                    yRot = 180f;
                                }
                            }

                            // systemGameObject stays null for destructable targets, so nothing is
                            // parented then.
                            if (systemGameObject != null)
                            {
                                systemGameObject.transform.parent = transform;
                                systemGameObject.transform.localRotation = Quaternion.Euler(0, transform.localRotation.y + yRot, 0);
                            }

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks one damage rule by precedence. Multiplayer interceptor delegates entirely. A rival hit
    /// by the Player in interceptor takes a fixed-plus-scaled hit and may be eliminated. Otherwise
    /// every case except the player touching a rival in interceptor takes strength-reduced damage.
    /// Health is clamped at 0 at the end, whichever branch ran.
    /// </summary>
    private void healthControl(float crashFactor, string othersTag, Vector3 contactNormal)
    {
        if (GameData.CURRENT_GAME_MODE == GameMode.MULTI && GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR)
        {
            healthControlForInterceptorMulti(crashFactor, othersTag, contactNormal);
        }
        else if (baseCarControl.carType == CarType.RIVAL && GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR && othersTag.Equals("Player"))
        {
            // Example: crashFactor 0.6 removes 0.15 + 0.15 = 0.3 health, so even the lightest
            // touch costs at least 0.15.
            baseCarControl.health -= 0.15f + crashFactor * 0.25f;
            if (baseCarControl.health < 0)
            {
                baseCarControl.health = 0;
            }

            PlayerCarController.holdVelocity = true;

            // Setting the state on the next line means later hits on the same rival no longer pass
            // the PLAY check, so one elimination is counted once.
            if (baseCarControl.health <= 0 && GameData.CURRENT_GAME_STATE == GameState.PLAY)
            {
                GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;

                if (baseCarControl.cursor)
                {
                    Object.DestroyObject(baseCarControl.cursor);
                }

                // Pushes the eliminated rival along the contact normal with a force of its mass
                // times 2000, applied as ForceMode.Force.
                Vector3 v = contactNormal * rigidbody.mass * 2000;
                rigidbody.AddForce(v, ForceMode.Force);

                GameIstatistics.eliminateCount++;
                GameIstatistics.lastEliminatedRacer = transform;
                GameIstatistics.eventDescQueue.Enqueue(new GameIstatistics.EventInfoData(0, "RACER ELIMINATED"));
            }
        } else
        if (!(baseCarControl.carType == CarType.PLAYER && GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR
            && othersTag.Equals("rival")))
        {
            if (baseCarControl.carType == CarType.POLICE && othersTag.Equals("Player"))
            {
                // Police hit by the Player: crashFactor 0.6 and strength 0.3 lose
                // 0.6*0.25*(1-0.18) = 0.123; strengthUpgrade does not reduce this damage.
                baseCarControl.health -= crashFactor * 0.25f * (1 - baseCarControl.strength * 0.6f);
            } else
            {
                // Default rule: crashFactor 0.6, strength 0.3 and strengthUpgrade 0.2 give
                // 0.6*0.1*(1-0.5*0.6) = 0.042.
                baseCarControl.health -= crashFactor * 0.1f * (1 - (baseCarControl.strength + baseCarControl.strengthUpgrade) * 0.6f);
            }
        }

        //Health can't go under 0
        if (baseCarControl.health < 0)
        {
            baseCarControl.health = 0;
        }
    }

    /// <summary>
    /// The player loses health either in the rival role when hitting a rival, or from any non-rival
    /// tag; in the other role, contact with a rival costs nothing. A rival car's health is copied
    /// from MultiPlayerHelper.otherDamageCount instead of being derived from the hit.
    /// </summary>
    private void healthControlForInterceptorMulti(float crashFactor, string othersTag, Vector3 contactNormal)
    {
        if (baseCarControl.carType == CarType.PLAYER)
        {
            if (MultiPlayerHelper.currentInterceptorAs == MultiPlayerHelper.INTERCEPTOR_AS_RIVAL && othersTag.Equals("rival"))
            {
                baseCarControl.health -= 0.15f + crashFactor * 0.25f;
                if (baseCarControl.health < 0)
                {
                    baseCarControl.health = 0;
                }

                // Only the game state changes here; no elimination force or statistics are applied
                // as in the single-player interceptor branch.
                if (baseCarControl.health <= 0 && GameData.CURRENT_GAME_STATE == GameState.PLAY)
                {
                    GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
                }
            } else if (!othersTag.Equals("rival"))
            {
                baseCarControl.health -= crashFactor * 0.1f * (1 - (baseCarControl.strength + baseCarControl.strengthUpgrade) * 0.6f);
            }
        }
        else if (baseCarControl.carType == CarType.RIVAL)
        {
            baseCarControl.health = MultiPlayerHelper.otherDamageCount;
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        // Nothing runs until Start has cached baseCarControl.
        if (baseCarControl)
        {
            if (baseCarControl.carType == CarType.PLAYER)
            {
                //Update the player's route on nodes in race and time trial
                if ((GameData.CURRENT_GAME_TYPE == GameType.RACE || GameData.CURRENT_GAME_TYPE == GameType.TIMETRIAL)
                    && coll.transform.tag.Equals("node"))
                {
                    if(coll.GetComponent<Node>() != null)
                    {
                        // Needs routeManager, which Start finds only in the GAME scene.
                        routeManager.updateRouteForPlayer(coll.GetComponent<Node>());
                    }
                } else
                {
                    // Snapshot for the near-miss test in OnTriggerExit; this else also runs in
                    // race and time trial whenever the tag is not node.
                    if (coll.transform.tag.Equals("vehicle"))
                    {
                        oldVehicleHitCount = GameIstatistics.vehicleHitCount;
                    }
                }

                if (coll.transform.tag.Equals("kapan"))
                {
                    // A small-crash particle is spawned at each wheel graphic's local position and
                    // parented to the car.
                    playerCarControl.enableKapan();
                    foreach(PlayerCarController.Wheel wheel in playerCarControl.wheels)
                    {
                        GameObject soundParticlePrefabsystem = (GameObject)Instantiate(smallCrashParticlePrefab, Vector3.zero, Quaternion.identity);
                        soundParticlePrefabsystem.transform.parent = transform;
                        soundParticlePrefabsystem.transform.localPosition = wheel.wheelGraphic.localPosition; 
                    }
                }

                if (coll.transform.tag.Equals("insideArea"))
                {
                    // Static flag shared through BaseCarControl and cleared when the player leaves
                    // the same area in OnTriggerExit.
                    BaseCarControl.isInTunnel = true;
                }

            }

            // Finish handling applies to every car type, not just the player.
            if (coll.transform.tag.Equals("finishPoint"))
            {
                if (GameData.CURRENT_GAME_STATE == GameState.PLAY)
                {
                    // Finishing is recorded only in PLAY; racersFinished is indexed by this car's
                    // raceIndex.
                    baseCarControl.raceFinished = true;
                    GameIstatistics.racersFinished[baseCarControl.raceIndex] = true;
                }

                if (baseCarControl.carType == CarType.PLAYER)
                {
                    // The player reaching the finish always starts game over, even outside PLAY.
                    GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
                }

                if (baseCarControl.carType == CarType.RIVAL && GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR)
                {
                    // Interceptor ends once finished plus eliminated racers reach 3 while fewer
                    // than 3 are eliminated. For example, 2 finished + 1 eliminated ends it, but 3
                    // eliminations do not pass this test.
                    int finishedRacers = 0;
                    for (int i = 0; i < GameIstatistics.racersFinished.Length; i++)
                    {
                        if (GameIstatistics.racersFinished[i])
                        {
                            finishedRacers++;
                        }
                    }

                    if (finishedRacers + GameIstatistics.eliminateCount >= 3 && GameIstatistics.eliminateCount < 3)
                    {
                        GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (baseCarControl && baseCarControl.carType == CarType.PLAYER)
        {
            if (coll.transform.tag.Equals("vehicle"))
            {
                // A near miss is scored when no new vehicle hit was counted between entering and
                // leaving: with snapshot 4, a counted collision raises the count to 5 and the exit
                // scores nothing, while a count still at 4 adds a near miss and queues its
                // message.
                if (GameIstatistics.vehicleHitCount <= oldVehicleHitCount && GameData.CURRENT_GAME_STATE == GameState.PLAY)
                {
                    GameIstatistics.nearMissCount++;
                    GameIstatistics.eventDescQueue.Enqueue(new GameIstatistics.EventInfoData(0, "NEAR MISS : " + GameIstatistics.nearMissCount));
                }
            }

            if (coll.transform.tag.Equals("insideArea"))
            {
                BaseCarControl.isInTunnel = false;
            }
        }
    }
}
