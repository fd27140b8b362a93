/*
 * Drives the game from the console: sets the invariant culture, reads option pairs, loads the
 * title scene, then hands each typed line to Do and lets 0.1 seconds run after it. Do finds
 * objects by name to tap them or call one of their methods, waits, or prints the screen's texts
 * with money and multiplier.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The engine's part: loads the title scene, runs the frames, and passes the player's typed lines on
// as touches and clicks.
public static class Program
{
    public static void Main(string[] args)
    {
        // Both the current thread and new threads use the invariant culture, so numbers parse and
        // print with a dot whatever the machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Arguments are read as name-value pairs; the i + 1 < Length test drops a trailing name
        // with no value, and unknown names are skipped with their value. Any --lang value other
        // than russian gives English.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--lang")
                Application.systemLanguage = args[i + 1] == "russian" ? SystemLanguage.Russian : SystemLanguage.English;
            else if (args[i] == "--data")
                Application.persistentDataPath = args[i + 1];
        }
        VK.VKSdk.friends.Add(new VK.VKSdk.Friend("1", "Ivan Petrov", "https://example.com/1.jpg"));
        VK.VKSdk.friends.Add(new VK.VKSdk.Friend("2", "Anna Smirnova", "https://example.com/2.jpg"));
        Scenes.Register();
        Host.LoadScene("titleScene");
        Host.Run(1f);
        Console.WriteLine("commands: tap NAME | click NAME METHOD | wait SECONDS | screen | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            if (!Do(words))
                Console.WriteLine("? " + line);
            Host.Run(0.1f);
        }
        Host.Quit();
    }

    static bool Do(string[] words)
    {
        var go = words.Length > 1 ? Host.Find(words[1]) : null;
        switch (words[0])
        {
            case "tap":
                if (go == null)
                    return false;
                Host.Tap(go);
                return true;
            case "click":
                // Takes the first component on the object with a public method named words[2] that
                // has no parameters, so click game ShowPoliticsMenu finds it on GameController.
                // With no match, the default tuple leaves m null and the command fails.
                var method = words.Length > 2 && go != null
                    ? go.GetComponents<Component>().Select(c => (c, m: c.GetType().GetMethod(words[2], Type.EmptyTypes))).FirstOrDefault(p => p.m != null)
                    : default;
                if (method.m == null)
                    return false;
                method.m.Invoke(method.c, null);
                return true;
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            case "screen":
                foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
                    if (!string.IsNullOrEmpty(text.text))
                        Console.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
                foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
                    if (!string.IsNullOrEmpty(text.text))
                        Console.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
                foreach (var box in Host.guiBoxes)
                    Console.WriteLine("log: " + box.Trim().Replace("\n", " | "));
                // Until a GameController has woken, instance is null and the line ends with a bare
                // x.
                Console.WriteLine("money: " + Utils.GetNumberRepresentation(GlobalStat.inst.money) + ", multiplier: x" + GameController.instance?.multiplier);
                return true;
        }
        return false;
    }
}
