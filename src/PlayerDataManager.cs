using System;
using UnityEngine;

/// <summary>
/// The daily reward's sign-in record: the last day it was opened and how many days were signed.
/// </summary>
public class PlayerDataManager {
    static PlayerDataManager instance;

    public static PlayerDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerDataManager();
            }
            return instance;
        }
    }

    static string Today
    {
        get { return DateTime.Today.ToString("yyyy-MM-dd"); }
    }

    /// <summary>
    /// True when the daily reward was already opened today.
    /// </summary>
    public bool IsSameDayAwardDay
    {
        get { return PlayerPrefs.GetString(StaticKey.AwardDay, "") == Today; }
    }

    public void ReflashSignProcess()
    {
        PlayerPrefs.SetString(StaticKey.AwardDay, Today);
        PlayerPrefs.SetInt(StaticKey.SignDays, PlayerPrefs.GetInt(StaticKey.SignDays, 0) + 1);
    }
}
