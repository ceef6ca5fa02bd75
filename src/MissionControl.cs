/*
 * Keeps three active player objectives, each a GameTask with a type from a rotating set of
 * fourteen, a progress value and a finished flag, in a static list persisted through PlayerPrefs.
 * Awake loads the list and the per-type levels once per process and fills empty slots with
 * generateGameTask. Gameplay code reports progress through CheckGameTask, which either replaces or
 * adds to a task's value and compares it with a target that grows with that type's level. A
 * completion sets a static flag that Update turns into a queued on-screen event.
 * incLevelOfAllTask, updateTasks and SaveAll then raise levels, replace tasks and write everything
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionControl : MonoBehaviour
{
    /// <summary>
    /// Base targets at level 0. getTargetValueFromType adds a per-type step times the matching
    /// level, except for the first three, which stay fixed at these values.
    /// </summary>
    public const int RACE_1ST_FINISH_TARGET = 1;
    public const int TIMETRIAL_TARGET = 1;
    public const int INTERCEPTION_TARGET = 1;
    public const int DISTANCE_TARGET = 20000;
    public const int DISTANCE_INGAME_TARGET = 5000;
    public const int DISTANCE_WITHOUTHIT_INGAME_TARGET = 1000;
    public const int HIT_TO_RIVAL_TARGET = 1;
    public const int COLLECT_CASH_INGANE_TARGET = 100;
    public const int COLLECT_CASH_TARGET = 2500;
    public const int DRIFTDISTANCE_TARGET = 5000;
    public const int DRIFTDISTANCE_INGAME_TARGET = 1000;
    public const int ESCAPE_COP_TARGET = 1;
    public const int JUMP_TARGET = 10;
    public const int JUMP_INGAME_TARGET = 2;

    /// <summary>
    /// One saved objective slot. Its three fields live under PlayerPrefs keys built from the slot
    /// index, so slot 1 uses "GameTask1_val", "GameTask1_type" and "GameTask1_finished"; the
    /// constructor reads them and save writes them back.
    /// </summary>
    public class GameTask
    {
        public int index;
        public int val;
        public bool isFinished;
        public GameTaskTypes type;

        public GameTask(int index)
        {
            this.index = index;
            // Missing keys read as 0, so a fresh install gives progress 0, a type cast from 0 and
            // not finished; Awake then replaces a NONE type with a generated one.
            this.val = PlayerPrefs.GetInt("GameTask" + index + "_val", 0);
            this.type = (GameTaskTypes)PlayerPrefs.GetInt("GameTask" + index + "_type", 0);
            // Any stored nonzero value counts as finished, which matches save writing only 1 or 0.
            this.isFinished = PlayerPrefs.GetInt("GameTask" + index + "_finished", 0) == 0 ? false:true;
        }

        /// <summary>
        /// Only sets the values in PlayerPrefs; SaveAll follows with PlayerPrefs.Save to write them
        /// to storage.
        /// </summary>
        public void save()
        {
            PlayerPrefs.SetInt("GameTask" + index + "_val", this.val);
            PlayerPrefs.SetInt("GameTask" + index + "_type", (int)this.type);
            PlayerPrefs.SetInt("GameTask" + index + "_finished", this.isFinished ? 1 : 0);
        }
    }

    /// <summary>
    /// Static, so progress outlives scene loads and is reachable from the static methods. Most
    /// methods index slots 0 to 2 directly, so Awake must have filled the list first or those
    /// indexes are out of range.
    /// </summary>
    public static List<GameTask> GameTaskList = new List<GameTask>();

    /// <summary>
    /// Difficulty level per task type, each persisted under a key equal to its own name and raised
    /// by IncGameTaskLevel. These feed getTargetValueFromType and the inline targets in
    /// CheckGameTask.
    /// </summary>
    public static int RACE_1ST_FINISH_LEVEL = 0;
    public static int TIMETRIAL_LEVEL = 0;
    public static int INTERCEPTION_LEVEL = 0;
    public static int DISTANCE_LEVEL = 0;
    public static int DISTANCE_INGAME_LEVEL = 0;
    public static int DISTANCE_WITHOUTHIT_INGAME_LEVEL = 0;
    public static int HIT_TO_RIVAL_LEVEL = 0;
    public static int COLLECT_CASH_INGANE_LEVEL = 0;
    public static int COLLECT_CASH_LEVEL = 0;
    public static int DRIFTDISTANCE_LEVEL = 0;
    public static int DRIFTDISTANCE_INGAME_LEVEL = 0;
    public static int ESCAPE_COP_LEVEL = 0;
    public static int JUMP_LEVEL = 0;
    public static int JUMP_INGAME_LEVEL = 0;

    public GameObject missionBoard;

    void Awake()
    {
        // Keeps this object alive across scene loads, so Update keeps posting completion events.
        DontDestroyOnLoad(this);
        // The static list outlives this component, so a later Awake, from another instance or
        // after a reload, skips loading and keeps the in-memory progress instead of rereading
        // PlayerPrefs.
        if (GameTaskList.Count == 0)
        {
            RACE_1ST_FINISH_LEVEL = PlayerPrefs.GetInt("RACE_1ST_FINISH_LEVEL", 0);
            TIMETRIAL_LEVEL = PlayerPrefs.GetInt("TIMETRIAL_LEVEL", 0);
            INTERCEPTION_LEVEL = PlayerPrefs.GetInt("INTERCEPTION_LEVEL", 0);
            DISTANCE_LEVEL = PlayerPrefs.GetInt("DISTANCE_LEVEL", 0);
            DISTANCE_INGAME_LEVEL = PlayerPrefs.GetInt("DISTANCE_INGAME_LEVEL", 0);
            DISTANCE_WITHOUTHIT_INGAME_LEVEL = PlayerPrefs.GetInt("DISTANCE_WITHOUTHIT_INGAME_LEVEL", 0);
            HIT_TO_RIVAL_LEVEL = PlayerPrefs.GetInt("HIT_TO_RIVAL_LEVEL", 0);
            COLLECT_CASH_INGANE_LEVEL = PlayerPrefs.GetInt("COLLECT_CASH_INGANE_LEVEL", 0);
            COLLECT_CASH_LEVEL = PlayerPrefs.GetInt("COLLECT_CASH_LEVEL", 0);
            DRIFTDISTANCE_LEVEL = PlayerPrefs.GetInt("DRIFTDISTANCE_LEVEL", 0);
            DRIFTDISTANCE_INGAME_LEVEL = PlayerPrefs.GetInt("DRIFTDISTANCE_INGAME_LEVEL", 0);
            ESCAPE_COP_LEVEL = PlayerPrefs.GetInt("ESCAPE_COP_LEVEL", 0);
            JUMP_LEVEL = PlayerPrefs.GetInt("JUMP_LEVEL", 0);
            JUMP_INGAME_LEVEL = PlayerPrefs.GetInt("JUMP_INGAME_LEVEL", 0);

            // All three slots are built before any type is generated, because generateGameTask
            // scans every slot to avoid duplicates.
            for (int i = 0; i < 3; i++)
            {
                GameTaskList.Add(new GameTask(i));
            }

            // Only slots whose stored type is NONE get a fresh type; saved tasks keep their
            // progress.
            for (int i = 0; i < 3; i++)
            {
                if (GameTaskList[i].type == GameTaskTypes.NONE)
                {
                    generateGameTask(i);
                }
            }
        }

        // Runs on every Awake, so newly generated tasks are written at once.
        MissionControl.SaveAll();
    }

    /// <summary>
    /// Hand-off from the static CheckGameTask to this instance's per-frame Update. Only one pending
    /// message is held: if two tasks complete before the next Update, the flag is set once and the
    /// text is that of the later one.
    /// </summary>
    private static bool isNewGameTaskComplete = false;
    private static string newGameTaskText = string.Empty;

    void Update()
    {
        // The flag is cleared before enqueueing, so each completion is posted once.
        if (isNewGameTaskComplete)
        {
            isNewGameTaskComplete = false;
            GameIstatistics.eventDescQueue.Enqueue(new GameIstatistics.EventInfoData(1, "OBJECTIVE COMPLETE" + "\n" + newGameTaskText));
        }
    }

    /// <summary>
    /// Gives the slot the next type after the last one handed out, counting 1 to 14 and wrapping
    /// back to 1, and skips any type held by one of the three slots. The slot's own current type
    /// counts as taken, so regenerating moves it off its old type. At most three types are blocked,
    /// so at most four steps are needed. Example: last type 13, slots hold 14, 1 and 5, so 14 is
    /// taken, 1 is taken after the wrap, and 2 is picked.
    /// </summary>
    public static void generateGameTask(int GameTaskIndex)
    {
        bool isRecursive = true;
        int lastType = PlayerPrefs.GetInt("GameTaskLastType", 0);
        while (isRecursive)
        {
            isRecursive = false;
            lastType++;
            if (lastType > 14)
            {
                lastType = 1;
            }
            for (int i = 0; i < 3; i++)
            {
                if (GameTaskList[i].type == (GameTaskTypes)lastType)
                {
                    isRecursive = true;
                    break;
                }
            }
            if (!isRecursive)
            {
                // Progress and the finished flag reset with the new type; the slot itself is not
                // saved here, so callers follow with SaveAll.
                GameTaskList[GameTaskIndex].type = (GameTaskTypes)lastType;
                GameTaskList[GameTaskIndex].val = 0;
                GameTaskList[GameTaskIndex].isFinished = false;
            }
        }
        // Stored so the rotation continues across calls and sessions instead of restarting from 1.
        PlayerPrefs.SetInt("GameTaskLastType", lastType);
    }

    /// <summary>
    /// Returns the first slot holding the type, or -1 if the type is not active; the per-type
    /// methods below use -1 to ignore inactive types.
    /// </summary>
    public static int getIndexOfGameTaskFromType(GameTaskTypes type)
    {
        for (int i = 0; i < 3; i++)
        {
            if (GameTaskList[i].type == type)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Reports progress for one task type. Calls for a type not in the three slots, or for a task
    /// already finished, change nothing. Each case either overwrites val with the caller's figure,
    /// a current total, or adds it to the stored value, a delta summed across calls. Nothing is
    /// persisted here; SaveAll writes the new values.
    /// </summary>
    public static void CheckGameTask(GameTaskTypes type, int val)
    {
        int index = getIndexOfGameTaskFromType(type);
        if (index > -1)
        {
            switch (type)
            {
                case GameTaskTypes.RACE_1ST_FINISH:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Overwrite mode: the caller passes a count, and a value of 1 meets
                            // the fixed target.
                            GameTaskList[index].val = val;
                            if (GameTaskList[index].val >= RACE_1ST_FINISH_TARGET)
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                // The text is built now, before any level change, so it names the
                                // target that was just reached.
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.TIMETRIAL:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            GameTaskList[index].val = val;
                            if (GameTaskList[index].val >= TIMETRIAL_TARGET)
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.INTERCEPTION:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            GameTaskList[index].val = val;
                            if (GameTaskList[index].val >= INTERCEPTION_TARGET)
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.DISTANCE:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Accumulates across calls until the running total reaches the shown
                            // target.
                            GameTaskList[index].val += val;
                            if (GameTaskList[index].val >= getTargetValueFromType(type))
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.DISTANCE_INGAME:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Overwrite mode: at level 0, a call with 4800 stores 4800 and leaves
                            // the task open, and a later call with 5100 replaces it and meets the
                            // 5000 target. A smaller later value lowers the stored progress.
                            GameTaskList[index].val = val;
                            if (GameTaskList[index].val >= getTargetValueFromType(type))
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Adds each reported amount; with the level 0 target of 1000, calls of
                            // 600 and 450 finish it at 1050.
                            GameTaskList[index].val += val;
                            if (GameTaskList[index].val >= getTargetValueFromType(type))
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.HIT_TO_RIVAL:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Summed per call; the target grows by 2 per level, so level 1 needs 3
                            // in total.
                            GameTaskList[index].val += val;
                            if (GameTaskList[index].val >= getTargetValueFromType(type))
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.COLLECT_CASH_INGANE:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Overwritten each call; the target is 100 times (level + 1), so level
                            // 2 needs 300.
                            GameTaskList[index].val = val;
                            if (GameTaskList[index].val >= getTargetValueFromType(type))
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.COLLECT_CASH:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Running sum; the level 1 target is 3500, so deltas of 2000 then 1600
                            // finish it at 3600.
                            GameTaskList[index].val += val;
                            if (GameTaskList[index].val >= getTargetValueFromType(type))
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.DRIFTDISTANCE:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            GameTaskList[index].val += val;
                            // Same formula as getTargetValueFromType uses for this type, written
                            // inline; both must change together for the shown target and the check
                            // to agree.
                            if (GameTaskList[index].val >= DRIFTDISTANCE_TARGET + 500 * DRIFTDISTANCE_LEVEL)
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.DRIFTDISTANCE_INGAME:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            GameTaskList[index].val = val;
                            // Inline copy of the target formula: level 3 needs 1000 + 300 = 1300.
                            if (GameTaskList[index].val >= DRIFTDISTANCE_INGAME_TARGET + 100 * DRIFTDISTANCE_INGAME_LEVEL)
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.ESCAPE_COP:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            GameTaskList[index].val = val;
                            // Inline target: level 0 needs 1, level 1 needs 3.
                            if (GameTaskList[index].val >= ESCAPE_COP_TARGET + 2 * ESCAPE_COP_LEVEL)
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.JUMP:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            // Summed across calls, unlike JUMP_INGAME below, which takes the
                            // caller's figure as it stands.
                            GameTaskList[index].val += val;
                            if (GameTaskList[index].val >= getTargetValueFromType(type))
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
                case GameTaskTypes.JUMP_INGAME:
                    {
                        if (!GameTaskList[index].isFinished)
                        {
                            GameTaskList[index].val = val;
                            // Inline target: level 0 needs 2, level 1 needs 4.
                            if (GameTaskList[index].val >= JUMP_INGAME_TARGET + 2 * JUMP_INGAME_LEVEL)
                            {
                                GameTaskList[index].isFinished = true;
                                isNewGameTaskComplete = true;
                                newGameTaskText = GetGameTaskText(GameTaskList[index].type, GameTaskList[index].val);
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the level only while the type occupies a slot; an inactive type reads as 0 even if
    /// its stored level is higher.
    /// </summary>
    public static int GetGameTaskLevel(GameTaskTypes type)
    {
        int index = getIndexOfGameTaskFromType(type);
        if (index > -1)
        {
            switch (type)
            {
                case GameTaskTypes.RACE_1ST_FINISH:
                    return RACE_1ST_FINISH_LEVEL;
                case GameTaskTypes.TIMETRIAL:
                    return TIMETRIAL_LEVEL;
                case GameTaskTypes.INTERCEPTION:
                    return INTERCEPTION_LEVEL;
                case GameTaskTypes.DISTANCE:
                    return DISTANCE_LEVEL;
                case GameTaskTypes.DISTANCE_INGAME:
                    return DISTANCE_INGAME_LEVEL;
                case GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME:
                    return DISTANCE_WITHOUTHIT_INGAME_LEVEL;
                case GameTaskTypes.HIT_TO_RIVAL:
                    return HIT_TO_RIVAL_LEVEL;
                case GameTaskTypes.COLLECT_CASH_INGANE:
                    return COLLECT_CASH_INGANE_LEVEL;
                case GameTaskTypes.COLLECT_CASH:
                    return COLLECT_CASH_LEVEL;
                case GameTaskTypes.DRIFTDISTANCE:
                    return DRIFTDISTANCE_LEVEL;
                case GameTaskTypes.DRIFTDISTANCE_INGAME:
                    return DRIFTDISTANCE_INGAME_LEVEL;
                case GameTaskTypes.ESCAPE_COP:
                    return ESCAPE_COP_LEVEL;
                case GameTaskTypes.JUMP:
                    return JUMP_LEVEL;
                case GameTaskTypes.JUMP_INGAME:
                    return JUMP_INGAME_LEVEL;
            }
        }
        return 0;
    }

    /// <summary>
    /// Raises and stores the level of an active type only; for an inactive type nothing changes,
    /// though PlayerPrefs.Save still runs.
    /// </summary>
    public static void IncGameTaskLevel(GameTaskTypes type)
    {
        int index = getIndexOfGameTaskFromType(type);
        if (index > -1)
        {
            switch (type)
            {
                case GameTaskTypes.RACE_1ST_FINISH:
                    {
                        RACE_1ST_FINISH_LEVEL++;
                        PlayerPrefs.SetInt("RACE_1ST_FINISH_LEVEL", RACE_1ST_FINISH_LEVEL);
                    }
                    break;
                case GameTaskTypes.TIMETRIAL:
                    {
                        TIMETRIAL_LEVEL++;
                        PlayerPrefs.SetInt("TIMETRIAL_LEVEL", TIMETRIAL_LEVEL);
                    }
                    break;
                case GameTaskTypes.INTERCEPTION:
                    {
                        INTERCEPTION_LEVEL++;
                        PlayerPrefs.SetInt("INTERCEPTION_LEVEL", INTERCEPTION_LEVEL);
                    }
                    break;
                case GameTaskTypes.DISTANCE:
                    {
                        DISTANCE_LEVEL++;
                        PlayerPrefs.SetInt("DISTANCE_LEVEL", DISTANCE_LEVEL);
                    }
                    break;
                case GameTaskTypes.DISTANCE_INGAME:
                    {
                        DISTANCE_INGAME_LEVEL++;
                        PlayerPrefs.SetInt("DISTANCE_INGAME_LEVEL", DISTANCE_INGAME_LEVEL);
                    }
                    break;
                case GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME:
                    {
                        DISTANCE_WITHOUTHIT_INGAME_LEVEL++;
                        PlayerPrefs.SetInt("DISTANCE_WITHOUTHIT_INGAME_LEVEL", DISTANCE_WITHOUTHIT_INGAME_LEVEL);
                    }
                    break;
                case GameTaskTypes.HIT_TO_RIVAL:
                    {
                        HIT_TO_RIVAL_LEVEL++;
                        PlayerPrefs.SetInt("HIT_TO_RIVAL_LEVEL", HIT_TO_RIVAL_LEVEL);
                    }
                    break;
                case GameTaskTypes.COLLECT_CASH_INGANE:
                    {
                        COLLECT_CASH_INGANE_LEVEL++;
                        PlayerPrefs.SetInt("COLLECT_CASH_INGANE_LEVEL", COLLECT_CASH_INGANE_LEVEL);
                    }
                    break;
                case GameTaskTypes.COLLECT_CASH:
                    {
                        COLLECT_CASH_LEVEL++;
                        PlayerPrefs.SetInt("COLLECT_CASH_LEVEL", COLLECT_CASH_LEVEL);
                    }
                    break;
                case GameTaskTypes.DRIFTDISTANCE:
                    {
                        DRIFTDISTANCE_LEVEL++;
                        PlayerPrefs.SetInt("DRIFTDISTANCE_LEVEL", DRIFTDISTANCE_LEVEL);
                    }
                    break;
                case GameTaskTypes.DRIFTDISTANCE_INGAME:
                    {
                        DRIFTDISTANCE_INGAME_LEVEL++;
                        PlayerPrefs.SetInt("DRIFTDISTANCE_INGAME_LEVEL", DRIFTDISTANCE_INGAME_LEVEL);
                    }
                    break;
                case GameTaskTypes.ESCAPE_COP:
                    {
                        ESCAPE_COP_LEVEL++;
                        PlayerPrefs.SetInt("ESCAPE_COP_LEVEL", ESCAPE_COP_LEVEL);
                    }
                    break;
                case GameTaskTypes.JUMP:
                    {
                        JUMP_LEVEL++;
                        PlayerPrefs.SetInt("JUMP_LEVEL", JUMP_LEVEL);
                    }
                    break;
                case GameTaskTypes.JUMP_INGAME:
                    {
                        JUMP_INGAME_LEVEL++;
                        PlayerPrefs.SetInt("JUMP_INGAME_LEVEL", JUMP_INGAME_LEVEL);
                    }
                    break;
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes all three slots and then flushes PlayerPrefs; needs all three slots to exist.
    /// </summary>
    public static void SaveAll()
    {
        for (int i = 0; i < 3; i++)
        {
            GameTaskList[i].save();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The target shown in the description text and reached by CheckGameTask. The level step here
    /// is set per case. For example, JUMP at level 2 gives 10 + 5 * 2 = 20, DISTANCE at level 1
    /// gives 20000 + 2000 = 22000. Types with no case return 0.
    /// </summary>
    public static int getTargetValueFromType(GameTaskTypes type)
    {
        int val = 0;

        switch (type)
        {
            case GameTaskTypes.RACE_1ST_FINISH:
                {
                    val = RACE_1ST_FINISH_TARGET;
                }
                break;
            case GameTaskTypes.TIMETRIAL:
                {
                    val = TIMETRIAL_TARGET;
                }
                break;
            case GameTaskTypes.INTERCEPTION:
                {
                    val = INTERCEPTION_TARGET;
                }
                break;
            case GameTaskTypes.DISTANCE:
                {
                    val = DISTANCE_TARGET + 2000 * DISTANCE_LEVEL;
                }
                break;
            case GameTaskTypes.DISTANCE_INGAME:
                {
                    val = DISTANCE_INGAME_TARGET + 500 * DISTANCE_INGAME_LEVEL;
                }
                break;
            case GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME:
                {
                    val = DISTANCE_WITHOUTHIT_INGAME_TARGET + 100 * DISTANCE_WITHOUTHIT_INGAME_LEVEL;
                }
                break;
            case GameTaskTypes.HIT_TO_RIVAL:
                {
                    val = HIT_TO_RIVAL_TARGET + 2 * HIT_TO_RIVAL_LEVEL;
                }
                break;
            case GameTaskTypes.COLLECT_CASH_INGANE:
                {
                    val = COLLECT_CASH_INGANE_TARGET + COLLECT_CASH_INGANE_TARGET * COLLECT_CASH_INGANE_LEVEL;
                }
                break;
            case GameTaskTypes.COLLECT_CASH:
                {
                    val = COLLECT_CASH_TARGET + 1000 * COLLECT_CASH_LEVEL;
                }
                break;
            case GameTaskTypes.DRIFTDISTANCE:
                {
                    val = DRIFTDISTANCE_TARGET + 500 * DRIFTDISTANCE_LEVEL;
                }
                break;
            case GameTaskTypes.DRIFTDISTANCE_INGAME:
                {
                    val = DRIFTDISTANCE_INGAME_TARGET + 100 * DRIFTDISTANCE_INGAME_LEVEL;
                }
                break;
            case GameTaskTypes.ESCAPE_COP:
                {
                    val = ESCAPE_COP_TARGET + 2 * ESCAPE_COP_LEVEL;
                }
                break;
            case GameTaskTypes.JUMP:
                {
                    val = JUMP_TARGET + 5 * JUMP_LEVEL;
                }
                break;
            case GameTaskTypes.JUMP_INGAME:
                {
                    val = JUMP_INGAME_TARGET + 2 * JUMP_INGAME_LEVEL;
                }
                break;
        }
        return val;    
    }

    /// <summary>
    /// Counts over the whole list, so it gives 0 before Awake fills it.
    /// </summary>
    public static int finishedGameTaskCount()
    {
        int count = 0;
        for (int i = 0; i < GameTaskList.Count; i++)
        {
            if (GameTaskList[i].isFinished)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Builds the localized objective line. The target comes from the current level, so a call
    /// after a level rise shows the next target. Each placeholder is replaced by the value with one
    /// space on each side, and distance types go through GameData.GetDistanceString. DISTANCE,
    /// COLLECT_CASH, DRIFTDISTANCE and JUMP also fill a second placeholder with the progress val. A
    /// type with no case gives an empty string.
    /// </summary>
    public static string GetGameTaskText(GameTaskTypes type, int val)
    {
        int target = getTargetValueFromType(type);
        string text = string.Empty;
        switch (type)
        {
            case GameTaskTypes.RACE_1ST_FINISH:
                {
                    text = TextLocalization.Get("finish_race_first").Replace("[[X]]", " " + target + " ");
                }
                break;
            case GameTaskTypes.TIMETRIAL:
                {
                    text = TextLocalization.Get("time_trial").Replace("[[X]]", " " + target + " ");
                }
                break;
            case GameTaskTypes.INTERCEPTION:
                {
                    text = TextLocalization.Get("interception").Replace("[[X]]", " " + target + " ");
                }
                break;
            case GameTaskTypes.DISTANCE_INGAME:
                {
                    text = TextLocalization.Get("distance_in_game").Replace("[[X km]]", " " + GameData.GetDistanceString(target) + " ");
                }
                break;
            case GameTaskTypes.DISTANCE:
                {
                    text = TextLocalization.Get("distance").Replace("[[X km]]", " " + GameData.GetDistanceString(target) + " ").Replace("[[Y km]]", " " + GameData.GetDistanceString(val) + " ");
                }
                break;
            case GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME:
                {
                    text = TextLocalization.Get("distance_without_ingame").Replace("[[X km]]", " " + GameData.GetDistanceString(target) + " ");
                }
                break;
            case GameTaskTypes.HIT_TO_RIVAL:
                {
                    text = TextLocalization.Get("hit_to_rival").Replace("[[X]]", " " + target + " ");
                }
                break;
            case GameTaskTypes.COLLECT_CASH_INGANE:
                {
                    text = TextLocalization.Get("collect_cash_ingame").Replace("[[X]]", " " + target + " ");
                }
                break;
            case GameTaskTypes.COLLECT_CASH:
                {
                    text = TextLocalization.Get("collect_cash").Replace("[[X]]", " " + target + " ").Replace("[[Y]]", " " + val + " ");
                }
                break;
            case GameTaskTypes.DRIFTDISTANCE:
                {
                    // The progress placeholder here is "[[Y]]", not "[[Y km]]" as for DISTANCE, so
                    // the drift_distance text has to use that exact token for it to be filled.
                    text = TextLocalization.Get("drift_distance").Replace("[[X km]]", " " + GameData.GetDistanceString(target) + " ").Replace("[[Y]]", " " + GameData.GetDistanceString(val) + " ");
                }
                break;
            case GameTaskTypes.DRIFTDISTANCE_INGAME:
                {
                    text = TextLocalization.Get("drift_distance_ingame").Replace("[[X km]]", " " + GameData.GetDistanceString(target) + " ");
                }
                break;
            case GameTaskTypes.ESCAPE_COP:
                {
                    text = TextLocalization.Get("escape_cop").Replace("[[X]]", " " + target + " ");
                }
                break;
            case GameTaskTypes.JUMP:
                {
                    text = TextLocalization.Get("jump_task").Replace("[[X]]", " " + target + " ").Replace("[[Y]]", " " + val + " ");
                }
                break;
            case GameTaskTypes.JUMP_INGAME:
                {
                    text = TextLocalization.Get("jump_task_ingame").Replace("[[X]]", " " + target + " ");
                }
                break;
        }
        return text;
    }

    /// <summary>
    /// Returns true for an empty list, since no entry is unfinished.
    /// </summary>
    public static bool isAllTaskFinished()
    {
        bool isAllDone = true;

        foreach (GameTask ele in GameTaskList)
        {
            if (ele.isFinished == false)
            {
                isAllDone = false;
            }
        }

        return isAllDone;
    }

    /// <summary>
    /// Must run before updateTasks, which clears every isFinished flag; after that no level would
    /// be raised. Only finished tasks level up, so a partly done set still advances its completed
    /// ones.
    /// </summary>
    public static void incLevelOfAllTask()
    {
        foreach (GameTask ele in GameTaskList)
        {
            if (ele.isFinished == true)
            {
                IncGameTaskLevel(ele.type);
            }
        }
    }

    /// <summary>
    /// Replaces all three slots in order. Each pick skips types still held by the other slots,
    /// including slots not yet replaced, and then everything is saved.
    /// </summary>
    public static void updateTasks()
    {
        for (int i = 0; i < GameTaskList.Count; i++)
        {
            generateGameTask(i);
        }
        SaveAll();
    }

}
