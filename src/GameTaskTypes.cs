/// <summary>
/// Task kinds, with NONE for no task; several come in plain and _INGAME variants.
/// </summary>
public enum GameTaskTypes
{
    NONE,
    RACE_1ST_FINISH,
    DISTANCE_INGAME,
    COLLECT_CASH,
    HIT_TO_RIVAL,
    TIMETRIAL,
    DISTANCE,
    INTERCEPTION,
    JUMP_INGAME,
    DISTANCE_WITHOUTHIT_INGAME,
    DRIFTDISTANCE_INGAME,
    COLLECT_CASH_INGANE,
    JUMP,
    DRIFTDISTANCE,
    ESCAPE_COP
}
