// Plays Unity's part for Blocky Racer: builds the scenes, runs frames and presses the buttons that
// standard input names, one command a line; at the end of input the application ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const float FrameTime = 0.02f;

    static void Main()
    {
        Scenes.Start();
        Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "key")
            {
                Host.Key(Enum.Parse<KeyCode>(words[1]));
                Step();
            }
            else if (words[0] == "wait")
            {
                for (int frame = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); frame > 0; frame--)
                {
                    Host.Frame(FrameTime);
                }
            }
            else if (words[0] == "show")
            {
                Show();
            }
            else
            {
                Press(words);
                Step();
            }
        }
        Global.EndApplication();
    }

    // One frame; when it loads a level, one more, so that the new level has started.
    static void Step()
    {
        if (Host.Frame(FrameTime))
        {
            Host.Frame(FrameTime);
        }
    }

    // Calls Type.Method on the scene's active component of that type, else the type's static method.
    static void Press(string[] words)
    {
        string[] name = words[0].Split('.');
        Type type = typeof(Global).Assembly.GetTypes().Concat(typeof(Application).Assembly.GetTypes()).FirstOrDefault(t => t.Name == name[0]);
        object target = type == null ? null : Host.Components<Component>().FirstOrDefault(type.IsInstanceOfType);
        MethodInfo method = type == null || name.Length < 2 ? null : type.GetMethods(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
            .FirstOrDefault(m => m.Name == name[1] && m.GetParameters().Length == words.Length - 1);
        if (method == null)
        {
            Console.WriteLine("No button " + words[0] + " here");
            return;
        }
        object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = method.Invoke(target, args);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine("= " + result);
        }
    }

    static void Show()
    {
        Console.WriteLine("Level " + Application.loadedLevel);
        foreach (Text text in Host.Components<Text>())
        {
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text.Replace(Environment.NewLine, " / "));
        }
        foreach (Image image in Host.Components<Image>())
        {
            Console.WriteLine("  " + image.gameObject.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }
}
