/// <summary>
/// Request commands; the only one asks for the advertising config.
/// </summary>
public enum RequestCommand {
    ADVERTISE_CONFIG,
}
