using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the cookie in a JSON file in the app's data folder, so the next start reads it back.
/// </summary>
public static class DataAccess
{
    public static string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MenuGame");

    private static string CookiePath
    {
        get { return Path.Combine(Folder, "cookie.json"); }
    }

    public static void SaveCookie(CookieData cookie)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(CookiePath, JsonUtility.ToJson(cookie));
    }

    public static CookieData LoadCookie()
    {
        if (!File.Exists(CookiePath))
            return new CookieData();

        return JsonUtility.FromJson<CookieData>(File.ReadAllText(CookiePath));
    }
}
