using System;

/// <summary>
/// A player of the match, with the stats the results screen shows.
/// </summary>
[Serializable]
public class LobbyPlayer
{
    public PlayerStats Stats = new PlayerStats();
}

[Serializable]
public class PlayerStats
{
    public float    StartTime;
    public float    DeathTime;
    public float    TimeWithCrown;
    public float    TimeInLeaderboard;
    public float    LastTimeInLeaderboard;
    public bool     InLeaderboard;
    public int      Kills;
    public string   Killer;
    public SafeInt  ScoreBeforeDeath;
}

/// <summary>
/// An int kept behind a wrapper, read as an int.
/// </summary>
[Serializable]
public struct SafeInt
{
    public int Value;

    public int GetValue()
    {
        return Value;
    }

    public static implicit operator int(SafeInt safeInt)
    {
        return safeInt.Value;
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
