using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh menu scene built by the start from the test account, with the
/// cookie in a folder of its own and the log captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const float FRAME = 1f / 30f;

    protected readonly StringWriter Log = new StringWriter();
    private readonly TextWriter mConsole = Console.Out;

    protected SceneTest()
    {
        Start();
    }

    /// <summary>
    /// Builds the scene on the test account, with one piece of it replaced, and plays a frame.
    /// </summary>
    protected void Start(string replace = null, string with = null)
    {
        DataAccess.Folder = Path.Combine(Path.GetTempPath(), "menu-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataAccess.Folder);
        string account = Path.Combine(DataAccess.Folder, "account.json");
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "account.json"));
        File.WriteAllText(account, replace == null ? json : json.Replace(replace, with));

        Console.SetOut(Log);
        UnityEngine.Random.InitState(1);
        Scene.Build(account);
        Engine.Frame(FRAME);
    }

    protected static void Play(float seconds)
    {
        for (float played = 0; played < seconds; played += FRAME)
        {
            Engine.Frame(FRAME);
        }
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>()[0];
    }

    protected static GameObject Named(string name)
    {
        return Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    }

    protected static PlayerData Player
    {
        get { return PlayerData.Get; }
    }

    public void Dispose()
    {
        Console.SetOut(mConsole);
    }
}
