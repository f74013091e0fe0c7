// Stand-in for the sign-in services (Facebook, Google): no sign-in here, the attempt is logged.
using UnityEngine;

public class Login : MonoBehaviour
{
    private static Login sInstance;

    public static Login Get
    {
        get { return sInstance; }
    }

    private void Awake()
    {
        sInstance = this;
    }

    public void FacebookConnect()
    {
        Debug.Log("Login: Facebook sign-in is not available here");
    }

    public void GoogleConnect()
    {
        Debug.Log("Login: Google sign-in is not available here");
    }
}
