// The start: plays the engine's part, loading scene 0 and running frames between typed lines.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (!string.IsNullOrEmpty(server))
        {
            PointServer(server);
        }
        Scenes.Register();
        Play(Console.In);
    }

    // The server's base in WebService's URLs: the given one until pointed elsewhere.
    static string pointed = "http://gameapi.example";

    public static void PointServer(string url)
    {
        url = url.TrimEnd('/');
        WebService.fastRegisterUrl = WebService.fastRegisterUrl.Replace(pointed, url);
        WebService.signUpUrl = WebService.signUpUrl.Replace(pointed, url);
        WebService.signUpConfirmUrl = WebService.signUpConfirmUrl.Replace(pointed, url);
        WebService.exchangeUrl = WebService.exchangeUrl.Replace(pointed, url);
        pointed = url;
    }

    // Loads scene 0, lets the logo play, then runs each line followed by a second of game time.
    public static void Play(TextReader input)
    {
        Player.LoadLevel(0);
        Player.Run(2f);
        string line;
        while ((line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            float seconds;
            if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Player.Run(seconds);
                continue;
            }
            KeyCode key;
            if ((words[0] == "press" || words[0] == "release") && words.Length > 1 && Enum.TryParse(words[1], out key))
            {
                Player.Key(key, words[0] == "press");
            }
            else if (words[0] == "touch")
            {
                Touch(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                Do(words);
            }
            Player.Run(1f);
        }
        Player.Quit();
    }

    // A tap or a phone message (SendMessage; the engine reports a method with no receiver), or the
    // physics engine's report.
    static void Do(string[] words)
    {
        bool trigger = words[0] == "trigger" || words[0] == "untrigger";
        if (words.Length < (trigger ? 3 : 2))
        {
            Player.Out.WriteLine("Not understood: " + string.Join(" ", words));
            return;
        }
        GameObject target = Find(words[trigger ? 1 : 0]);
        GameObject other = trigger ? Find(words[2]) : null;
        if (trigger && target != null && other != null)
        {
            Player.Trigger(target, other, words[0] == "trigger");
        }
        else if (!trigger && target != null)
        {
            target.SendMessage(words[1], words.Length > 2 ? Argument(target, words[1], words[2]) : null);
        }
    }

    // The touch screen's report: one finger, its phase, the object under it and its position. The
    // object may be a part of one (`MainMenuUIPanel/btn_A`), made at this lookup on a placeholder.
    static void Touch(string[] words)
    {
        TouchPhase phase;
        float x, y;
        if (words.Length != 5 || !Enum.TryParse(words[1], true, out phase) || !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            || !float.TryParse(words[4], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            Player.Out.WriteLine("Not understood: " + string.Join(" ", words));
            return;
        }
        string[] path = words[2].Split('/', 2);
        GameObject target = Find(path[0]);
        if (target != null && path.Length > 1)
        {
            target = target.transform.Find(path[1])?.gameObject;
        }
        if (target != null)
        {
            Player.Touch(phase, x, y);
            UICamera.Touch(phase, target);
        }
    }

    // A button that passes itself (NGUI's UIButtonMessage): for a method taking a GameObject, the
    // argument names that button among the target's parts.
    static object Argument(GameObject target, string method, string word)
    {
        foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (m.Name == method && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(GameObject))
                {
                    return target.transform.Find(word)?.gameObject;
                }
            }
        }
        return word;
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Player.Out.WriteLine("No active object " + name);
        }
        return found;
    }
}
