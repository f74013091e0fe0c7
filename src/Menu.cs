/*
 * Base menu that turns listed objects and scroll rects on when swiped in and off when swiped out,
 * with both methods virtual for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public GameObject[] ObjectsToDeactivate;
    public ScrollRect[] ScrollRectsToDeactivate;

    public virtual void SwipeIn()
    {
        // Despite the field name, swiping in turns these objects back on.
        for(int i = 0; i < ObjectsToDeactivate.Length; i++)
        {
            ObjectsToDeactivate[i].SetActive(true);
        }

        for (int i = 0; i < ScrollRectsToDeactivate.Length; i++)
        {
            ScrollRectsToDeactivate[i].enabled = true;
        }
    }

    public virtual void SwipeOut()
    {
        for (int i = 0; i < ObjectsToDeactivate.Length; i++)
        {
            ObjectsToDeactivate[i].SetActive(false);
        }

        // Disabling each ScrollRect component stops it scrolling while the menu is swiped out.
        for (int i = 0; i < ScrollRectsToDeactivate.Length; i++)
        {
            ScrollRectsToDeactivate[i].enabled = false;
        }
    }
}
