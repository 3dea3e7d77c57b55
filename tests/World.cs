using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: an empty save folder, the engine reset and the game's shared state
/// back to its start values; then the start scene as the start program builds it.
/// </summary>
public static class World
{
    public static readonly string s_dataPath = Path.Combine(Path.GetTempPath(), "plane-game-tests");

    public static void Reset()
    {
        Engine.Reset();
        Engine.RethrowErrors = true;
        if (Directory.Exists(s_dataPath))
        {
            Directory.Delete(s_dataPath, true);
        }
        Directory.CreateDirectory(s_dataPath);
        Application.persistentDataPath = s_dataPath;
        typeof(TPCommonManager).TypeInitializer.Invoke(null, null);
        TPUIManager.m_nowUIType = E_UIType.LOGINUI;
        TPUIManager.m_topUI = null;
    }

    /// <summary>
    /// Launches the game; a returning player has logged in before.
    /// </summary>
    public static GameObject Start(bool returning = false)
    {
        Reset();
        if (returning)
        {
            PlayerPrefs.SetInt("NewPlayer", 1);
            PlayerPrefs.SetInt("FirstLogin", 1);
            PlayerPrefs.SetInt("PlayerGold", 3000);
        }
        GameObject root = StartScene.Build();
        Engine.Step();
        return root;
    }

    /// <summary>
    /// Launches as a returning player and waits for the main screen.
    /// </summary>
    public static GameObject Main()
    {
        GameObject root = Start(true);
        Engine.Run(2.1f);
        return root;
    }

    public static GameObject Find(string nameOrPath)
    {
        return StartScene.Find(nameOrPath);
    }

    public static void Click(string nameOrPath)
    {
        GameObject go = Find(nameOrPath);
        Assert.True(go != null, "no active " + nameOrPath);
        go.SendMessage("OnClick");
        Engine.Step();
    }

    public static string Label(string nameOrPath)
    {
        return Find(nameOrPath).GetComponent<UILabel>().text;
    }
}
