/*
 * Keeps the last-awakened instance as a static singleton and indexes its inspector-set skin list
 * by name, so callers can get a skin through the dictionary or its list position through
 * GetSkinIndex's linear scan.
 */
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.UI;

// Contains all the skins in the game (just the prefabs)
public class SkinsManager : MonoBehaviour
{
    private static SkinsManager mInstance;

    public List<Skin> Skins;

    public List<Sprite> PassiveAbilities;

    public Sprite DeadIcon;

    public Sprite FacebookIcon;

    public Dictionary<string, Skin> SkinsDict;

    public static SkinsManager Get { get { return mInstance; } }

    void Awake()
    {
        mInstance = this;

        SkinsDict = new Dictionary<string, Skin>();

        for (int i = 0; i < Skins.Count; i++)
        {
            // Skin names must be unique, because Dictionary.Add throws on a duplicate name.
            SkinsDict.Add(Skins[i].Name, Skins[i]);
        }

    }

    public int GetSkinIndex(string name)
    {
        for (int i = 0; i < Skins.Count; i++)
        {
            if (Skins[i].Name == name)
            {
                return i;
            }
        }

        Debug.LogError("The skin " + name + " doesn't exist in skinManager", this);

        // -1 signals a missing name after the error is logged.
        return -1;
    }
}
