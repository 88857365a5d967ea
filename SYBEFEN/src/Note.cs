/// <summary>
/// Holds one tap note's screen position, show time after song start, countdown length, beat index
/// and level mode, all filled in by the constructor.
/// </summary>
public class Note {
    public float xPosition;
    public float yPosition;
    public float DisplayOnTimeFromStart;
    public float CountdownTime;
    public int beatIndex;

    /// <summary>
    /// The only constructor always assigns levelMode here, so this default never survives
    /// construction.
    /// </summary>
    public string NoteLevelMode = "Valranor";

    /// <summary>
    /// Level mode comes before beat index here, unlike the field order.
    /// </summary>
    public Note(float xposition, float yposition, float displayTimeFromStart, float countdownTime, string levelMode, int bIndex) {
        this.xPosition = xposition;
        this.yPosition = yposition;
        this.DisplayOnTimeFromStart = displayTimeFromStart;
        this.CountdownTime = countdownTime;
        this.NoteLevelMode = levelMode;
        this.beatIndex = bIndex;
    }
}
