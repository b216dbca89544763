using UnityEngine;

/// <summary>
/// The user's coins, kept under StaticKey.UserCurrency. Completed levels are the only way to earn.
/// </summary>
public class CurrencyManager : MonoBehaviour {
    public static CurrencyManager instance;

    void Awake()
    {
        instance = this;
    }

    public int GetUserCurrency()
    {
        return PlayerPrefs.GetInt(StaticKey.UserCurrency, 0);
    }

    public void SubtractInUserCurrency(int amount)
    {
        PlayerPrefs.SetInt(StaticKey.UserCurrency, GetUserCurrency() - amount);
    }

    /// <summary>
    /// A tenth of the score, added to the user's coins. Returns the coins earned.
    /// </summary>
    public int CalculateBonusCurrency(int score)
    {
        int bonus = score / 10;
        PlayerPrefs.SetInt(StaticKey.UserCurrency, GetUserCurrency() + bonus);
        return bonus;
    }
}
