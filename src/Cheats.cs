using UnityEngine;

/// <summary>
/// Present in development builds only; scripts log more while it is there.
/// </summary>
public class Cheats : MonoBehaviour
{
    private static Cheats sInstance;

    public static Cheats Get
    {
        get { return sInstance; }
    }

    private void Awake()
    {
        sInstance = this;
    }
}
