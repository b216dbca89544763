/*
 * Fills the settings screen labels with text from LanguageManager when shown and again on each
 * language change, and shows a guide panel until the "Guide" flag is set. Start subscribes Show to
 * the language event and OnDestroy removes it. OnEnable runs before Start, so the first texts come
 * from OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSetLan : MonoBehaviour {
    public Text Title;
    public Text GameVolume;
    public Text Music;
    public Text Language;
    public Text Back;
    public Text lan;
    /// <summary>
    /// This field hides UnityEngine.Time inside this class, so Time here always means this Text.
    /// </summary>
    public Text Time;
    public Text LevelBack;
    public GameObject GuidePlane;
    public Animator GuideAni;

    public GameObject Controller;
	// Use this for initialization
	void Start () {
        LanguageManager.Instance.OnLanguageTypeChange += Show;

        // Shown only if the guide was already closed when Start ran.
        if(PlayerPrefs.GetInt("Guide")==1)
        {
            Controller.SetActive(true);
        }
	}
    void OnEnable() 
    {
        
        Title.text = LanguageManager.Instance.GetValue(1000018);
        GameVolume.text = LanguageManager.Instance.GetValue(1000019);
        Music.text = LanguageManager.Instance.GetValue(1000020);
        Language.text = LanguageManager.Instance.GetValue(1000021);
        Back.text = LanguageManager.Instance.GetValue(1000023);
        lan.text = LanguageManager.Instance.GetValue(1000022);
        Time.text = LanguageManager.Instance.GetValue(1000029);
        LevelBack.text = LanguageManager.Instance.GetValue(1000023);
    }
	// Update is called once per frame
	void Update () {
        // Checked every frame, so the panel hides as soon as OnCloseGuide sets the flag. The
        // animator uses unscaled time because menus run at time scale 0.
        if (PlayerPrefs.GetInt("Guide") == 0)
        {
            GuideAni.updateMode = AnimatorUpdateMode.UnscaledTime;
            GuidePlane.SetActive(true);
        }
        else
        {
            GuidePlane.SetActive(false);
        }
    }


    /// <summary>
    /// Same labels as OnEnable. Back and LevelBack share one text id.
    /// </summary>
    void Show()
    {
        Title.text = LanguageManager.Instance.GetValue(1000018);
        GameVolume.text = LanguageManager.Instance.GetValue(1000019);
        Music.text = LanguageManager.Instance.GetValue(1000020);
        Language.text = LanguageManager.Instance.GetValue(1000021);
        Back.text = LanguageManager.Instance.GetValue(1000023);
        lan.text = LanguageManager.Instance.GetValue(1000022);
        Time.text = LanguageManager.Instance.GetValue(1000029);
        LevelBack.text = LanguageManager.Instance.GetValue(1000023);

    }
    void OnDestroy()
    {
        LanguageManager.Instance.OnLanguageTypeChange -= Show;
    }
}
