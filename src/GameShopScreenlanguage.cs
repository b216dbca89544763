/*
 * Sets the shop screen labels from LanguageManager each time the screen is shown, shows a guide
 * panel while the "Guide" flag is 0, and may show the daily item once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameShopScreenlanguage : MonoBehaviour {
    public Text Buy;
    public Text play;
    public Text Back;
    public Text Click;

    public GameObject Clickdayitem;
    public GameObject GuidePlane;
    public Animator GuideAni;
	// Use this for initialization
	void Start () {
	    // Runs only when the guide is closed and PlayerDataManager reports it is not the same
	    // award day. ReflashSignProcess runs before the item is shown.
	    if(!PlayerDataManager.Instance.IsSameDayAwardDay && PlayerPrefs.GetInt("Guide")==1)
        {
            PlayerDataManager.Instance.ReflashSignProcess();
            Clickdayitem.SetActive(true);
        }
	}
    void OnEnable() 
    {
        Click.text= LanguageManager.Instance.GetValue(1026001);
        Buy.text = LanguageManager.Instance.GetValue(1000026);
        play.text = LanguageManager.Instance.GetValue(1000027);
        Back.text = LanguageManager.Instance.GetValue(1000023);
        // The animator uses unscaled time because the shop runs at time scale 0.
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
	// Update is called once per frame
	void Update () {
	
	}
    public void OnClickDAyItem()
    {
        Clickdayitem.SetActive(true);
    }
}
