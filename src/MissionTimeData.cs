using System;

/// <summary>
/// A story level's time limit, in seconds.
/// </summary>
[Serializable]
public class MissionTimeData
{
    public int level;
    public float time;
}
