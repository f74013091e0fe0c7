// Stand-in for the app store's in-app purchases: no store here, so nothing is ever paid.
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    public void Init()
    {
        Debug.Log("IAP: store opened, nothing paid");
    }
}
