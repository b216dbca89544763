// Starts the game as Unity would, then plays the taps typed on standard input, one a line, and
// prints the screen after each: click NAME, slide NAME VALUE, toggle NAME, wait SECONDS, park, leave.
using System;
using System.Globalization;
using UnityEngine;

Application.quitting += Quit;
Scenes.Boot();
Console.WriteLine(Scenes.Screen());

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string name = words.Length > 1 ? words[1] : "";
    float value;
    float.TryParse(words.Length > 2 ? words[2] : name, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    bool done;
    switch (words.Length > 0 ? words[0] : "")
    {
        case "click": done = Scenes.Click(name); break;
        case "slide": done = Scenes.Slide(name, value); break;
        case "toggle": done = Scenes.Toggle(name); break;
        case "wait": Scenes.Wait(value); done = true; break;
        case "park": done = Scenes.Park(true); break;
        case "leave": done = Scenes.Park(false); break;
        default: done = false; break;
    }
    Console.WriteLine(done ? Scenes.Screen() : "no such thing to do: " + line);
}
Quit();

// Saves the progress so that the next start finds it, and ends.
static void Quit()
{
    PlayerPrefs.Save();
    Environment.Exit(0);
}
