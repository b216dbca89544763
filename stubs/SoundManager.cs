// Stand-in for EazyTools' SoundManager, outside code that can't be had here: a small working
// replacement with the members the game calls. Nothing is heard; Play writes what would play.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public static class SoundManager
    {
        public static float globalVolume = 1;
        public static float globalMusicVolume = 1;
        public static float globalSoundsVolume = 1;

        static List<Audio> audios = new List<Audio>();

        /// <summary>Keeps a new music Audio and returns its id.</summary>
        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist)
        {
            audios.Add(new Audio { clip = clip, volume = volume });
            return audios.Count - 1;
        }

        public static Audio GetAudio(int audioID)
        {
            return audios[audioID];
        }
    }

    public class Audio
    {
        public AudioClip clip;
        public float volume;
        public bool playing;

        public void Play()
        {
            playing = true;
            Console.WriteLine("music: " + clip.name + " at volume " + volume * SoundManager.globalMusicVolume * SoundManager.globalVolume);
        }
    }
}
