using UnityEngine;

/// <summary>
/// Holds the game's audio clips for the other scripts.
/// </summary>
public class AudioClipFiles : MonoBehaviour {
    public static AudioClipFiles instance;

    public AudioClip backgroundMusicAudioClip;

    void Awake()
    {
        instance = this;
    }
}
