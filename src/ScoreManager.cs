using UnityEngine;

/// <summary>
/// Level scores and high scores. High scores are kept under StaticKey.LevelHighScoer plus the
/// level number, such as "01".
/// </summary>
public class ScoreManager : MonoBehaviour {
    public static ScoreManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The time left times 100, so SetLevelStar's bands split the level's time into thirds.
    /// </summary>
    public int CalculateScore(float timeLeft)
    {
        return (int)(timeLeft * 100);
    }

    public int GetLevelHighScore(string levelNo)
    {
        return PlayerPrefs.GetInt(StaticKey.LevelHighScoer + levelNo, 0);
    }

    public void SetLevelHighScore(string levelNo, int score)
    {
        PlayerPrefs.SetInt(StaticKey.LevelHighScoer + levelNo, score);
    }
}
