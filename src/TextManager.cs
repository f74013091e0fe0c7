using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's texts by key, read once from Resources/Texts.json.
/// </summary>
public class TextManager
{
    private static TextManager sInstance;

    public static TextManager Get
    {
        get
        {
            if (sInstance == null)
                sInstance = new TextManager();
            return sInstance;
        }
    }

    private readonly Dictionary<string, string> mTexts;

    private TextManager()
    {
        mTexts = JsonUtility.FromJson<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Texts.json")));
    }

    /// <summary>
    /// An unknown key comes back as it is.
    /// </summary>
    public string RequestText(string key)
    {
        string text;
        return mTexts.TryGetValue(key, out text) ? text : key;
    }
}
