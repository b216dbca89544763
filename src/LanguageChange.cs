/*
 * Toggles the game language between English and Chinese from a UI control: on enable it caches the
 * manager's current language, and each toggle sets the manager to the other language, updates that
 * cache and swaps the icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LanguageChange : MonoBehaviour
{
    //Lunguge Type String
    private const string LANGUGE_BTN_TXT_ENGLISH = "English";
    private const string LANGUGE_BTN_TXT_CHINESE = "简体中文";

    //Image Path
    private const string PATH_LANGUAGE_ICON_ENGLISH = "UISprit/logo_en";
    private const string PATH_LANGUAGE_ICON_CHINESE = "UISprit/logo_cn"; 

    public Image LangiageIcon;
    /// <summary>
    /// The switches below branch on this local copy, not on the manager; OnEnable reads it and each
    /// toggle keeps it in step.
    /// </summary>
    LanguageType _temLanguageType;
      
    public Text _txtBtnLanguage;
 
    // Use this for initialization
    void Start()
    {
         
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void   OnEnable()
    {
        _temLanguageType = LanguageManager.Instance.CurLanguageType;
    }

    private void ShowCurLanguageSetting()
    {
        // Any other language matches no case and leaves the sprite as it is.
        switch (_temLanguageType)
        {
            case LanguageType.English:
                LangiageIcon.sprite = UITools.LoadSprite(PATH_LANGUAGE_ICON_ENGLISH);
                break;

            case LanguageType.Chinese:
                LangiageIcon.sprite = UITools.LoadSprite(PATH_LANGUAGE_ICON_CHINESE);
                break;
        }
    }

    public void ChangeTemLanguage()
    {
        // For example, with English cached, a call sets the manager to Chinese, caches Chinese and
        // loads the Chinese logo; any other cached value does nothing.
        switch (_temLanguageType)
        {
            case LanguageType.Chinese:
                LanguageManager.Instance.ChangeLanguageType(LanguageType.English);
                _temLanguageType = LanguageType.English;
                ShowCurLanguageSetting();
                break;

            case LanguageType.English:
                LanguageManager.Instance.ChangeLanguageType(LanguageType.Chinese);
                _temLanguageType = LanguageType.Chinese;
                
                ShowCurLanguageSetting();
                break;
        }

    }
}
