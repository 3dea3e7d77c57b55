// The start: does the engine's part of loading the start scene, then runs one frame per typed command.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start scene that Unity would load: "UI Root" with the screen and audio managers, and its
/// "Anchor" holding the background "Texture".
/// </summary>
public static class StartScene
{
    /// <summary>
    /// Builds UI Root with its child Anchor and Anchor's child Texture, which carries a UISprite;
    /// the audio and UI managers are added to the root last, once both children exist.
    /// </summary>
    public static GameObject Build()
    {
        GameObject root = new GameObject("UI Root");
        GameObject anchor = new GameObject("Anchor");
        anchor.transform.parent = root.transform;
        GameObject texture = new GameObject("Texture");
        texture.transform.parent = anchor.transform;
        texture.AddComponent<UISprite>();
        root.AddComponent<TPAudioManager>();
        root.AddComponent<TPUIManager>();
        return root;
    }

    /// <summary>
    /// An active object by name, or by the end of its path from a root ("a/b").
    /// </summary>
    public static GameObject Find(string nameOrPath)
    {
        // Roots are searched in Engine.Roots order and the first match wins, so when two active
        // objects share a name, the one under the earlier root is returned.
        foreach (GameObject root in Engine.Roots)
        {
            GameObject go = Find(root.transform, string.Empty, nameOrPath);
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Depth first, each object before its children; an inactive object ends the search of its
    /// whole subtree, so a match below it is never found.
    /// </summary>
    static GameObject Find(Transform tf, string path, string nameOrPath)
    {
        if (!tf.gameObject.activeSelf)
        {
            return null;
        }
        path = path.Length == 0 ? tf.name : path + "/" + tf.name;
        // path is the slash path from the root, and a match is the bare name, the full path or any
        // tail of it after a slash: for path UI Root/Anchor/Texture, both Texture and
        // Anchor/Texture match.
        if (tf.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath))
        {
            return tf.gameObject;
        }
        for (int i = 0; i < tf.childCount; i++)
        {
            GameObject go = Find(tf.GetChild(i), path, nameOrPath);
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// A tap reaches an object only through its enabled collider, as NGUI's raycast does.
    /// </summary>
    public static bool Tap(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (collider == null || !collider.enabled)
        {
            return false;
        }
        // Returns true once OnClick has been sent, whether or not any component on the object acts
        // on it.
        go.SendMessage("OnClick");
        return true;
    }

    /// <summary>
    /// The screen: active objects as an indented tree, with label texts and sprite names.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots)
        {
            Show(root.transform, 0, sb);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Indents two spaces per depth, so Texture under UI Root/Anchor gets four; inactive objects
    /// are left out together with their subtrees.
    /// </summary>
    static void Show(Transform tf, int depth, StringBuilder sb)
    {
        if (!tf.gameObject.activeSelf)
        {
            return;
        }
        sb.Append(new string(' ', depth * 2)).Append(tf.name);
        UILabel label = tf.GetComponent<UILabel>();
        if (label != null)
        {
            // Newlines in the label text are written as \n so that each object stays on one output
            // line.
            sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        }
        UISprite sprite = tf.GetComponent<UISprite>();
        if (sprite != null && sprite.spriteName.Length > 0)
        {
            sb.Append(" [").Append(sprite.spriteName).Append(']');
        }
        sb.AppendLine();
        for (int i = 0; i < tf.childCount; i++)
        {
            Show(tf.GetChild(i), depth + 1, sb);
        }
    }
}

public static class Program
{
    static readonly string s_usage = "commands: show, click NAME, type PATH TEXT, drag PATH X Y, wait SECONDS, pause, resume, quit";

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Options come in KEY VALUE pairs; unknown keys are skipped, and a last key without a
        // value is ignored because the loop needs i + 1 < args.Length.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                Application.persistentDataPath = args[i + 1];
            }
            else if (args[i] == "--server")
            {
                // A trailing slash is added when missing, so the value has the same form as the
                // default s_loginBaseUrl.
                TPCommonManager.s_loginBaseUrl = args[i + 1].EndsWith("/") ? args[i + 1] : args[i + 1] + "/";
            }
        }
        StartScene.Build();
        Engine.Step();
        string line;
        // Engine.QuitRequested is tested before each read, and end of input (a null line) also
        // ends the loop.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                OnCommand(line.Trim());
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is NullReferenceException)
            {
                // A mistyped command (no number, no label there) is answered, not fatal.
                Console.WriteLine(s_usage);
            }
            Engine.Step();
        }
        if (!Engine.QuitRequested)
        {
            // Input ran out without a quit command; quitting here still saves PlayerPrefs.
            Application.Quit();
        }
        return 0;
    }

    static void OnCommand(string line)
    {
        // Splits into at most three words, so the third keeps its inner spaces: type A/Label hello
        // there sets the text to hello there. Runs of spaces between words are dropped.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Looked up for any command with a second word, even wait, whose number is then searched
        // for as a name.
        GameObject go = words.Length > 1 ? StartScene.Find(words[1]) : null;
        switch (words[0])
        {
            case "show":
                Console.Write(StartScene.Show());
                return;
            case "wait":
                // Parsed with the invariant culture, so 0.5 is half a second under any locale. A
                // missing number throws IndexOutOfRangeException and a bad one FormatException;
                // Main answers both with the usage line.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                return;
            case "quit":
                Application.Quit();
                return;
            case "click":
            case "type":
            case "drag":
                if (go == null)
                {
                    Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : string.Empty));
                }
                else if (words[0] == "click")
                {
                    if (!StartScene.Tap(go))
                    {
                        Console.WriteLine(words[1] + " takes no tap");
                    }
                }
                else if (words[0] == "type")
                {
                    // A missing third word clears the label; an object without a UILabel throws
                    // NullReferenceException, which Main answers with the usage line.
                    go.GetComponent<UILabel>().text = words.Length > 2 ? words[2] : string.Empty;
                }
                else
                {
                    // words[2] holds "X Y": drag A/Panel 0 -120 springs the panel toward (0, -120,
                    // 0) with strength 8. A missing word throws IndexOutOfRangeException, which
                    // Main catches.
                    string[] xy = words[2].Split(' ');
                    Vector3 pos = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                    SpringPanel.Begin(go, pos, 8f);
                }
                return;
        }
        // Reached only for an unknown first word, since every known command returns above.
        Console.WriteLine(s_usage);
    }
}
