/*
 * Holds a level's time limit in seconds, which GamePlay reads for the countdown, the score and the
 * star limits.
 */
using UnityEngine;

public class LevelSetting : MonoBehaviour {

    public float LevelCompleteTime;
}
