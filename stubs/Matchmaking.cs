// Stand-in for the match server: no matches here. It records whether the player is looking for
// one.
using UnityEngine;

public class Matchmaking : MonoBehaviour
{
    private static Matchmaking sInstance;

    public static Matchmaking Get
    {
        get { return sInstance; }
    }

    public bool Searching { get; private set; }

    private void Awake()
    {
        sInstance = this;
    }

    public void StartMatchmaking(bool respawn)
    {
        Searching = true;
        Debug.Log("Matchmaking: looking for a match" + (respawn ? " (respawn)" : ""));
    }

    public void Disconnect()
    {
        Searching = false;
        Debug.Log("Matchmaking: disconnected");
    }
}
