/// <summary>
/// One entry of GameScene.m_listButtonLevels; Scene builds a single one.
/// </summary>
[System.Serializable]
public class ButtonLevel
{
    public int buttonCount;
    public LEVEL_TYPES type;
    public int strokes;
}
