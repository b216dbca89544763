/*
 * Reads every id's texts once, when Instance is first used, and returns them in the language last
 * set by ChangeLanguageType, which also raises OnLanguageTypeChange so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by id in the current language, from Resources/Language.txt: one line an id, then its
/// English and its Chinese text, separated by tabs.
/// </summary>
public class LanguageManager {
    static LanguageManager instance;

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LanguageManager();
            }
            return instance;
        }
    }

    public LanguageType CurLanguageType;

    public event Action OnLanguageTypeChange;

    Dictionary<int, string[]> texts = new Dictionary<int, string[]>();

    LanguageManager()
    {
        foreach (string line in Resources.Load<TextAsset>("Language").text.Split('\n'))
        {
            string[] columns = line.TrimEnd('\r').Split('\t');
            if (columns.Length > 2)
            {
                // Lines with fewer than three columns are skipped, a repeated id replaces the
                // earlier entry, and a non-numeric id makes int.Parse throw.
                texts[int.Parse(columns[0])] = new string[] { columns[1], columns[2] };
            }
        }
    }

    public void ChangeLanguageType(LanguageType languageType)
    {
        CurLanguageType = languageType;
        if (OnLanguageTypeChange != null)
        {
            OnLanguageTypeChange();
        }
    }

    public string GetValue(int id)
    {
        // The enum value picks the column: English is 0 and Chinese is 1. An unknown id throws
        // KeyNotFoundException.
        return texts[id][(int)CurLanguageType];
    }

    public string GetValueToFormat(int id, params object[] args)
    {
        return string.Format(GetValue(id), args);
    }
}
