// The start: loads "Splash" and plays the game on the engine stand-in, one typed command a line:
//   wait SECONDS   run frames          tap         press on the play area
//   key NAME       press a key         click NAME  press the active button of that name
//   show           the visible texts and the active buttons
//   show NAME      that object: active, position, scale
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    public static void Main() {
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        Host.Frame();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            string command = words.Length > 0 ? words[0] : "", argument = words.Length > 1 ? words[1] : null;
            if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
                Host.Wait(seconds);
            } else if (command == "tap" && argument == null) {
                Host.Tap();
            } else if (command == "key" && Enum.TryParse(argument, out KeyCode key)) {
                Host.Key(key);
            } else if (command == "click" && argument != null) {
                if (!Host.Click(argument)) {
                    Console.WriteLine("no active button " + argument);
                }
            } else if (command == "show") {
                Show(argument);
            } else if (command != "") {
                Console.WriteLine("commands: wait SECONDS, tap, key NAME, click NAME, show, show NAME");
            }
        }
        PlayerPrefs.Save();
    }

    static void Show(string name) {
        if (name == null) {
            foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy)) {
                Text text = go.GetComponent<Text>();
                if (text != null && text.color.a > 0) {
                    Console.WriteLine(Path(go.transform) + ": " + text.text);
                }
            }
            Console.WriteLine("buttons: " + string.Join(" ", Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(o => o.name)));
            return;
        }
        GameObject found = Host.Objects.FirstOrDefault(o => o.name == name);
        Console.WriteLine(found == null ? "no object " + name
            : Path(found.transform) + ": active " + found.activeInHierarchy + ", position " + found.transform.position + ", scale " + found.transform.localScale);
    }

    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
