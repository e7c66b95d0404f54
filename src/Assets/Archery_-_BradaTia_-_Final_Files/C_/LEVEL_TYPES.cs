/// <summary>
/// Level kinds for ButtonLevel.type; Scene's single level uses REDBUTTON.
/// </summary>
public enum LEVEL_TYPES
{
    NORMAL,
    ALTERNATE,
    REDBUTTON
}
