using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
    public static readonly string s_playersFile = Path.Combine(s_dataPath, "players.json");
    // What the game printed since the last reset.
    public static StringWriter s_log = new StringWriter();
    private static readonly Dictionary<FieldInfo, object> s_start = typeof(TPCommonManager).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));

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
        s_log = new StringWriter();
        Console.SetOut(s_log);
        // .NET 10 does not run a type initializer twice: the start values are put back by hand.
        foreach (KeyValuePair<FieldInfo, object> start in s_start)
        {
            start.Key.SetValue(null, start.Value == null || start.Value is string || start.Key.FieldType.IsValueType ? start.Value : Activator.CreateInstance(start.Key.FieldType));
        }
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
    public static GameObject MainScreen()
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
        Assert.True(go != null && StartScene.Tap(go), "no tap on " + nameOrPath);
        Engine.Step();
    }

    public static string Label(string nameOrPath)
    {
        return Find(nameOrPath).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The rank server stand-in on a free loopback port with these players; the game points at it.
    /// </summary>
    public static GameServer StartServer(string playersJson = null, int port = 0)
    {
        if (playersJson != null)
        {
            File.WriteAllText(s_playersFile, playersJson);
        }
        if (port == 0)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        GameServer server = GameServer.Start(port, s_playersFile);
        TPCommonManager.s_loginBaseUrl = server.BaseUrl;
        return server;
    }
}
