/// <summary>
/// Names four UI scaling modes as serializable enum values.
/// </summary>
[System.Serializable]
public enum UiScaleMode
{
    MatchWidth,
    MatchHeight,
    MatchHeightThenWidth_incomplete,
    Stretch,
}
