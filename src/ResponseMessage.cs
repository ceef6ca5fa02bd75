/// <summary>
/// Outcomes a response can report: OK, error, unexpected result, failure.
/// </summary>
public enum ResponseMessage {
    OK,
    ERROR,
    UNEXPECTED_RESULT,
    FAILED,
}
