/// <summary>
/// Game types: race, time trial, interceptor or free ride.
/// </summary>
public enum GameType {
    RACE,
    TIMETRIAL,
    INTERCEPTOR,
    FREE_RIDE
}
