using System;
using System.IO;
using EazyTools.SoundManager;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Shared set-up: the game started afresh as the example starts it, and a player's taps.</summary>
static class Play
{
    public static readonly Action GuideClosed = () => PlayerPrefs.SetInt("Guide", 1);

    /// <summary>A new process with nothing saved but what saved sets, then the boot.</summary>
    public static GamePlay Fresh(Action saved = null)
    {
        PlayerPrefs.DeleteAll();
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        if (saved != null) saved();
        Restart();
        return Scenes.Game;
    }

    /// <summary>The next start of the program: the saved values stay, the rest is new.</summary>
    public static void Restart()
    {
        SoundManager.globalVolume = SoundManager.globalMusicVolume = SoundManager.globalSoundsVolume = 1;
        RCC_Settings.instance.useSteeringWheelForSteering = false;
        Scenes.Boot();
    }

    public static void Tap(params string[] names)
    {
        foreach (string name in names) Assert.True(Scenes.Click(name), "no button " + name);
    }

    /// <summary>Plays the level from the level screen, parking as soon as the countdown ends.</summary>
    public static void Complete(string level, float drive = 0)
    {
        Tap(level);
        Scenes.Wait(4 + drive);
        Scenes.Park(true);
        Scenes.Wait(4.5f);
    }

    public static StringWriter Output()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        return output;
    }
}
