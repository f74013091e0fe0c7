// Stand-in for the audio output: nothing is heard here. It keeps what plays and the playlist.
using System.Collections.Generic;
using UnityEngine;

public class Sound : MonoBehaviour
{
    private static Sound sInstance;

    public static Sound Get
    {
        get { return sInstance; }
    }

    public List<string> Playing { get; } = new List<string>();
    public string Playlist { get; private set; }

    private void Awake()
    {
        sInstance = this;
    }

    public void Play(string name)
    {
        Playing.Add(name);
        Debug.Log("Sound: " + name);
    }

    public void StopAllOfSound(string name)
    {
        Playing.RemoveAll(s => s == name);
    }

    public void ChangePlaylist(string name)
    {
        Playlist = name;
        Debug.Log("Sound: playlist " + name);
    }
}
