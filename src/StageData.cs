/// <summary>
/// The serializable shape of StageData.json, which Scenes parses for StageManager: an array of
/// Stage records, each with a rule, ereaSize, interval, obstacle kinds with parcents, and min and
/// max ranges.
/// </summary>
[System.Serializable]
public class StageData
{
    public Stage[] stage;
}

[System.Serializable]
public class Stage
{
    public StageRule stageRule;
    public float ereaSize;
    public float interval;
    public ObstacleType[] obstacleType;
    public int[] parcents;
    public float obstacleHeightMin;
    public float obstacleHeightMax;
    public float PassingWidthMin;
    public float PassingWidthMax;
    public float RiseUpWidthMin;
    public float RiseUpWidthMax;
}
