/// <summary>
/// Four states, numbered 0 to 3 in declaration order.
/// </summary>
public enum GAME_STATE
{
    START,
    INGAME,
    RESULTS,
    LOAD
}
