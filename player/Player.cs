// The start: loads MainMenu, runs frames and reads a person's commands, one a line:
//   click PATH | send OBJECT METHOD [TEXT] | wait SECONDS | show [PATH] | quit
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    public static int Main()
    {
        // Label texts printed by show may hold non-ASCII characters, and UTF-8 output writes them
        // intact.
        Console.OutputEncoding = Encoding.UTF8;
        // The builders are registered before the first LoadScene that names one of their scenes.
        SceneBuilders.Register();
        SceneManager.LoadScene(SceneName.MainMenu.ToString());
        // One second of frames runs before the first command is read, so commands see the scenes
        // built by then.
        EngineHost.RunSeconds(1);
        string line;
        // ReadLine returns null at end of input, which ends the loop just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (line == "quit")
            {
                break;
            }
            // A failing command prints its exception message, and the loop goes on to the next
            // line.
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }

    public static string Run(string _line)
    {
        // The line is split at the first space only, so "click UI Root/Button" gives the verb
        // "click" and the rest "UI Root/Button". Surrounding quotes are then stripped from the
        // rest, and verbs match case-sensitively.
        string[] words = _line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim().Trim('"') : "";
        switch (words[0])
        {
            case "click":
                Find(rest).SendMessage("OnClick");
                // One frame runs after the message, so its effects show in a later show command.
                EngineHost.RunFrame();
                return "";
            case "send":
                // The argument is split into object path, method name and an optional text that
                // may hold spaces; the path here ends at the first space and keeps any quotes. For
                // example, "send Hero OnHit 5 2" gives path Hero, method OnHit and text "5 2".
                string[] parts = words[1].Trim().Split(' ', 3);
                Find(parts[0]).SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
                EngineHost.RunFrame();
                return "";
            case "wait":
                // The number is parsed with the invariant culture, so "0.5" works whatever the
                // system locale.
                EngineHost.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                return "";
            case "show":
                StringBuilder text = new StringBuilder();
                // With no path, every root's tree is printed in turn.
                if (rest.Length == 0)
                {
                    foreach (GameObject root in EngineHost.Roots)
                    {
                        Show(root.transform, 0, text);
                    }
                }
                else
                {
                    Show(Find(rest).transform, 0, text);
                }
                return text.ToString();
            default:
                // An unknown verb returns a message instead of throwing.
                return "unknown command: " + words[0] + "\n";
        }
    }

    static GameObject Find(string _path)
    {
        // GameObject.Find only finds active objects, so an inactive path fails here, and Main
        // prints the message.
        GameObject obj = GameObject.Find(_path);
        if (obj == null)
        {
            throw new ArgumentException("no active object " + _path);
        }
        return obj;
    }

    // the active objects under _node, with their label texts
    static void Show(Transform _node, int _depth, StringBuilder _text)
    {
        // An inactive node is skipped together with its whole subtree.
        if (!_node.gameObject.activeInHierarchy)
        {
            return;
        }
        // Each level of depth adds two spaces, so a child of a root prints as "  Name", or as "
        // Name "text"" when it has a label.
        _text.Append(new string(' ', _depth * 2)).Append(_node.name);
        UILabel label = _node.GetComponent<UILabel>();
        if (label != null)
        {
            _text.Append(" \"").Append(label.text).Append('"');
        }
        _text.Append('\n');
        for (int i = 0; i < _node.childCount; i++)
        {
            Show(_node.GetChild(i), _depth + 1, _text);
        }
    }
}
