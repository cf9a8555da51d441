// The host: plays the Unity player's part for the game's scripts. It loads the scene, runs frames, turns typed
// commands into input and prints the game's log and what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// Step size passed to every EngineHost.Wait call; Wait(1f, frame) spans one second at 1/30 s per
// step.
const float frame = 1f / 30f;
// Optional arguments in order are the resource folder, save folder and command file; missing ones
// fall back to these defaults and to standard input.
string resources = args.Length > 0 ? args[0] : "src/Resources";
string save = args.Length > 1 ? args[1] : "save";
TextReader commands = args.Length > 2 ? new StreamReader(args[2]) : Console.In;

PromoServer.Install();
EngineHost.Init(resources, Path.Combine(resources, "..", "Scenes"), save, 1600, 900);
EngineHost.LoadScene("GameScene");
// Lets the loaded scene run one second before the first command is read.
EngineHost.Wait(1f, frame);

string line;
while (!EngineHost.QuitRequested && (line = commands.ReadLine()) != null)
{
    // A quoted run gives its text without quotes, spaces kept; any other non-space run is one
    // token. For example, type "Name Field" Bob Smith gives type, Name Field, Bob, Smith, and
    // TypeInto then gets "Bob Smith".
    string[] a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
    // Empty lines and lines starting with # are skipped without being echoed.
    if (a.Length == 0 || a[0].StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    // Any exception, such as a missing argument (index out of range) or a failed parse, is printed
    // after ! and the loop goes on.
    try
    {
        switch (a[0])
        {
            case "wait": EngineHost.Wait(float.Parse(a[1]), frame); break;
            case "tap": EngineHost.Tap(Find(a[1])); EngineHost.Wait(0.2f, frame); break;
            case "type": TypeInto(Find(a[1]), string.Join(" ", a.Skip(2))); break;
            case "drag": EngineHost.Drag(Find(a[1]), Find(a[2])); EngineHost.Wait(0.5f, frame); break;
            case "key": EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); EngineHost.Wait(0.2f, frame); break;
            case "background": EngineHost.Background(float.Parse(a[1])); EngineHost.Wait(0.2f, frame); break;
            case "show": Show(); break;
            // Returning from the top-level code ends the program.
            case "quit": return;
            default: Console.WriteLine("commands: wait S | tap OBJECT | type OBJECT TEXT | drag OBJECT ONTO | key KEYCODE | background S | show | quit"); break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
}

GameObject Find(string nameOrPath)
{
    return EngineHost.FindAny(nameOrPath) ?? throw new ArgumentException("no object " + nameOrPath);
}

void TypeInto(GameObject field, string text)
{
    // UIInput.value is set when the object has one; otherwise the first UILabel on or below it,
    // inactive ones included, gets the text, and a missing label throws into the command's catch.
    UIInput input = field.GetComponent<UIInput>();
    if (input != null) input.value = text;
    else field.GetComponentInChildren<UILabel>(true).text = text;
}

// Only active direct children of GUI Root count as screens; labels must be enabled and non-empty,
// while every button is listed and marked when disabled.
void Show()
{
    GameObject root = GameObject.Find("GUI Root");
    foreach (Transform screen in root.transform)
    {
        if (!screen.gameObject.activeInHierarchy) continue;
        Console.WriteLine("screen " + screen.name);
        foreach (UILabel label in screen.GetComponentsInChildren<UILabel>())
            if (label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine("  label " + label.name + ": " + label.text);
        foreach (UIButton button in screen.GetComponentsInChildren<UIButton>())
            Console.WriteLine("  button " + button.name + (button.isEnabled ? "" : " (disabled)"));
    }
    // The room part is skipped while there is no scene manager or no current scene.
    Scene room = Main.scene_manager == null ? null : Main.scene_manager.current_scene;
    if (room == null) return;
    Console.WriteLine("room " + room.instance_name);
    foreach (Collider c in room.GetComponentsInChildren<Collider>())
        if (c.enabled) Console.WriteLine("  object " + c.name);
}
