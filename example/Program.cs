// The start: does the host's part for the scripts in src/. It loads "SampleScene" and plays it from
// typed commands, one a line: click NAME, hold KEYS N (some of W, A, S, D, for N frames), wait N.
// After each command it prints what a player would see; it ends with its input or when the game quits.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

bool quit = false;
Application.quitting += () => quit = true;
SampleScene.Load();
SampleScene.Frames(1, "");
Show();
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    int frames = 0;
    if (words[0] == "click" && words.Length > 1)
    {
        string name = string.Join(" ", words.Skip(1));
        if (!SampleScene.Click(name)) Console.WriteLine("No button is named " + name);
    }
    else if (words[0] == "hold" && words.Length == 3 && words[1].ToUpperInvariant().All(k => "WASD".Contains(k)) && int.TryParse(words[2], out frames))
        SampleScene.Frames(frames, words[1].ToUpperInvariant());
    else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out frames))
        SampleScene.Frames(frames, "");
    else
        Console.WriteLine("Unknown command: " + line + " (click NAME, hold KEYS N or wait N)");
    if (quit) Console.WriteLine("The game quits.");
    else Show();
}

static void Show()
{
    var scene = SampleScene.Current;
    Console.WriteLine("--------");
    ShowPanels(scene.canvas, "");
    Console.WriteLine($"Time {scene.timer.timerText.text}, bones {scene.player.bonesText.text}");
    Console.WriteLine($"Player at {scene.player.transform.position}, dog at {scene.dog.transform.position}"
        + (scene.dog.animator.GetBool("HasBone") ? " carrying a bone" : ""));
    Console.WriteLine("Buried bones at: " + string.Join(", ", scene.waypoints.Where(w => w.burriedBone).Select(w => w.gameObject.name)));
    Console.WriteLine("Potions at: " + string.Join(", ", scene.slots.Where(s => !s.picked).Select(s => s.gameObject.name)));
    var music = scene.music.Music;
    Console.WriteLine($"Music {(music.playing ? "playing" : "stopped")}: " + string.Join(", ", new[] { "Health", "Intensity", "Time" }.Select(p =>
    {
        music.getParameterByName(p, out float value);
        return $"{p} {value:0.##}";
    })));
}

// The panels that show, with their texts and buttons, nested as on the canvas.
static void ShowPanels(Transform parent, string indent)
{
    for (int i = 0; i < parent.childCount; i++)
    {
        var part = parent.GetChild(i);
        if (part.GetComponent<CanvasGroup>()?.alpha <= 0) continue;
        var text = part.GetComponent<TextMeshProUGUI>();
        string name = part.gameObject.name;
        Console.WriteLine(indent + (text != null ? name + ": " + text.text : part.GetComponent<Button>() != null ? "[" + name + "]" : name));
        ShowPanels(part, indent + "  ");
    }
}
