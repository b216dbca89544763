/*
 * Runs a bus parking game from one scene object: menus, level choice, the level countdown and
 * parking check, scores and stars, settings and the bus body shop. Screens are GameObjects in
 * GameScreens. ScreenToLoad shows one screen at a time, records it on a stack for BackButton, and
 * stops time on every screen except the play screen. StartPlay picks the level number and calls
 * SettingLevelToPlay, which builds the bus and places the parking target. Update then runs the
 * parking counter and GameTimer each frame until GameComplete or GameOver clears levelStarted.
 * Progress, scores, purchases and settings live in PlayerPrefs, and its "Guide" flag decides
 * between guide panels and ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class GamePlay : MonoBehaviour
{

    /// <summary>
    /// Update polls its VehicleParked flag each frame to drive the parking counter, and
    /// SettingLevelToPlay calls variableResat on it for each new level.
    /// </summary>
    public Parking parkingScript;

    public GameObject LevelScreenPanel;
    /// <summary>
    /// Button is the prefab cloned once per level into LevelScreenContent. UnlockLevelInLevelMenu
    /// names the clones "01", "02" and so on.
    /// </summary>
    public GameObject LevelScreenContent, Button;

    /// <summary>
    /// Number of level buttons created at Start, set apart from how many children AllLevels has.
    /// </summary>
    public int UILevelNo;

    [HideInInspector]
    private string LevelNo;

    public Text levelNoText;

    /// <summary>
    /// Parent of the levels. Each child is named by its two-digit number and carries a
    /// LevelSetting.
    /// </summary>
    public GameObject AllLevels;

    /// <summary>
    /// True from SettingLevelToPlay until GameComplete or GameOver. Update runs the parking and
    /// timer logic only while it is true.
    /// </summary>
    private bool levelStarted;

    public GameObject Currency;

    public GameObject vehicleRefrance;
    /// <summary>
    /// The bus built for the current level. ActiveBusBrake reads it.
    /// </summary>
    GameObject vehicle;

    public GameObject parkingPrefabs;

    public GameObject rccCamera;
    public GameObject scrollbar;

    public GameObject GO_Counter;
    /// <summary>
    /// True while the start countdown runs. In that phase GameTimer counts count down from 4
    /// instead of the level time.
    /// </summary>
    bool Counter;
    float count;

 
    public Text timerText;

 
    /// <summary>
    /// Seconds left in the level. It pauses while the bus is parked and goes to the score
    /// calculation on completion.
    /// </summary>
    private float timeLeft;
    private float timeForLevelComplete;

    /// <summary>
    /// The parking methods set it each frame: false while parked, true otherwise.
    /// </summary>
    private bool runTimeLeft;

 


    public GameObject parkingCounter;
    /// <summary>
    /// Seconds the bus must still stay parked. It is reset to 4 whenever the bus leaves.
    /// </summary>
    float parkingTime;

    /// <summary>
    /// Alert moved from the hide marker toward the show marker's height once under 21 seconds
    /// remain.
    /// </summary>
    public GameObject timeLeftAler;

    public GameObject timeLeftAlerShow;
    public GameObject timeLeftAlerHide;

    public GameObject[] GameScreens;
    /// <summary>
    /// Screen names in the order shown. BackButton pops from it.
    /// </summary>
    Stack GameScreenStack = new Stack();

    //Game Setting
    public Slider gameVolumeSlider;
    public Toggle gameMusicToggle;
    public Toggle gameSoundToggle;
    public Slider gameControllerSlider;

    //Game Shop

    public Material VehicleBodyMaterial;
    /// <summary>
    /// Index shared by BusBodyTexture, BusImages and BusValue. NextBody bounds it by
    /// BusBodyTexture's length only, so the other two arrays need at least as many entries.
    /// </summary>
    int BusBodyNumber;

    public GameObject NextButton;
    public GameObject PreviousButton;

    public Image BusImage;
    public Sprite[] BusImages;
    public int[] BusValue;
    public Texture[] BusBodyTexture;

    //Game Complete
    public GameObject levelScore;
    public GameObject levelHighScore;
    public GameObject bonusCurrency;

    //game Byemenu
    public GameObject busCost;
    public GameObject selectScreen;
    public GameObject buyScreen;
    public GameObject OBjBus;

    public GameObject Play;

    /// <summary>
    /// Degrees OBjBus turns each frame in Update.
    /// </summary>
    float speed = 0.1f;
    Quaternion busRotation;

    public GameObject GuidePlane;
    public Animator GuideAni;

    // Use this for initialization
    void Start()
    {

        // Shows the menu first, so time scale is 0 until a level starts.
        GameMenuScreen();


        // The buttons must exist before UnlockLevelInLevelMenu names and unlocks them.
        CreatLevelInLevelMenu();
        UnlockLevelInLevelMenu();

        BusBodyNumber = PlayerPrefs.GetInt(StaticKey.BusBodyNumber, 0);
        BusBodyUpdate();
        SelectVehicleBody();

        GetUserSettingFromPlayerPrefabs();

        busRotation = OBjBus.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (levelStarted == true)
        {
            if (parkingScript.VehicleParked == true)
            {
                parkingCounterStart();
            }
            else
            {
                parkingCounterEnd();
            }

            //Game Timer
            GameTimer();
        }


            // Keeps turning on every screen, even at time scale 0, because the turn is per frame
            // and not scaled by deltaTime.
            OBjBus.transform.Rotate(Vector3.up * speed);     



    }

    public void StartPlay()
    {
        SetLevelStar();

        // Sets time scale back to 1 before the level is built.
        ScreenToLoad(StaticScreenName.GamePlayScreen);

        // Level buttons carry the names "01", "02" and so on. When the selected object is not
        // tagged "LevelNo", LevelNo keeps its value, which is how GameRestart and PlayNextLevel
        // replay a chosen number.
        if (EventSystem.current.currentSelectedGameObject.tag == "LevelNo")
        {
            LevelNo = EventSystem.current.currentSelectedGameObject.name;
        }



        PlayerPrefs.SetString(StaticKey.LevelToPlay, LevelNo);

        SettingLevelToPlay(LevelNo);

        YunBuAdManager.Instance.HideBanner();
    }


    public void SettingLevelToPlay(string lvlNo)
    {
        levelStarted = true;

        GO_Counter.SetActive(true);
        Counter = true;

        // Both start at 4. The countdown shows 4, 3, 2, 1 and then the start text, and the bus
        // must stay parked for 4 seconds.
        count = 4;
        parkingTime = 4;

        

        levelNoText.text = LanguageManager.Instance.GetValueToFormat(1000028,lvlNo);
        
        // Puts the time alert back in its hidden place after a previous level.
        timeLeftAler.transform.position = timeLeftAlerHide.transform.position;
        timeLeftAler.transform.rotation = timeLeftAlerHide.transform.rotation;
        timeLeftAler.transform.localScale = timeLeftAlerHide.transform.localScale;

        // lvlNo must name a child of AllLevels, because Find returns null when no child has that
        // name.
        timeLeft = AllLevels.transform.Find(lvlNo).gameObject.GetComponent<LevelSetting>().LevelCompleteTime;
        timeForLevelComplete = timeLeft;

        // The clock shows the level's own time through the countdown.
        string minText = Mathf.Floor(timeLeft / 60).ToString("00");
        string secText = Mathf.Floor(timeLeft % 60).ToString("00") + " ";

        // For 125 seconds this shows "02:05 ".
        timerText.text = minText + ":" + secText;



        // Only the chosen level stays active.
        for (int i = 0, size = AllLevels.transform.childCount; i < size; i++)
        {
            AllLevels.transform.GetChild(i).gameObject.SetActive(false);
        }

        AllLevels.transform.Find(lvlNo).gameObject.SetActive(true);


        // Created at this object's position, then moved onto the level's "Vehicle Start Point".
        // DestroyOldBusObject looks up the "Bus" tag, not this name.
        vehicle = Instantiate(vehicleRefrance, transform.position, transform.rotation);
  
        vehicle.name = "Bus";

        vehicle.transform.position = AllLevels.transform.Find(lvlNo).gameObject.transform.Find("Vehicle Start Point").gameObject.transform.position;
        vehicle.transform.rotation = AllLevels.transform.Find(lvlNo).gameObject.transform.Find("Vehicle Start Point").gameObject.transform.rotation;
        vehicle.transform.localScale = AllLevels.transform.Find(lvlNo).gameObject.transform.Find("Vehicle Start Point").gameObject.transform.localScale;

        // Keeps the handbrake on while the start countdown is shown.
        StartCoroutine("ActiveBusBrake");


        // The camera is told about this bus after a 2-second delay.
        StartCoroutine("SettingPlayerRefranceInRCC_Camera", vehicle);


        parkingPrefabs.transform.position = AllLevels.transform.Find(lvlNo).gameObject.transform.Find("Vehicle Parking Point").gameObject.transform.position;
        parkingPrefabs.transform.rotation = AllLevels.transform.Find(lvlNo).gameObject.transform.Find("Vehicle Parking Point").gameObject.transform.rotation;
        parkingPrefabs.transform.localScale = AllLevels.transform.Find(lvlNo).gameObject.transform.Find("Vehicle Parking Point").gameObject.transform.localScale;

        parkingScript.variableResat();


        rccCamera.GetComponent<RCC_Camera>().GetPlayerCar();



        rccCamera.GetComponent<RCC_Camera>().CameraSwitchCountReset();

        scrollbar.GetComponent<Scrollbar>().value = 0;
        



    }




    //Game Timer
    void GameTimer()
    {
        
        // Start countdown: at count 3.4 the counter shows "3", from 1 down to 0 it shows the start
        // text, and below 0 it hides. Hiding the counter ends ActiveBusBrake and starts the level
        // time.
        if (Counter)
        {
            if (count > 1f)
            {
                GO_Counter.GetComponentInChildren<Text>().text = Mathf.Floor(count % 60).ToString("0");
            }
            else
            {
                GO_Counter.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetValue(1000031);
                if (count<0)
                {
                    GO_Counter.SetActive(false);
                    Counter = false;

                    // A "Guide" value of 0, the default, means OnCloseGuide has not run yet. The
                    // animator uses unscaled time so the guide still animates when a screen sets
                    // time scale to 0.
                    if (PlayerPrefs.GetInt("Guide") == 0)
                    {                       
                        GuideAni.updateMode= AnimatorUpdateMode.UnscaledTime;
                        GuidePlane.SetActive(true);
                    }
                    else
                    {
                        GuidePlane.SetActive(false);
                    }
                }
            }
            // Decremented after the checks, so the first frame shows "4".
            count = count - Time.deltaTime; 
        }
        else
        {
            // The level ends below 1 second, so the clock's last value is "00:01". GameOver clears
            // levelStarted, which stops further calls.
            if(timeLeft<1)
            {
                
                timerText.text = LanguageManager.Instance.GetValue(1000030);
                if (levelStarted == true)
                {
                    GameOver();
                }
                
            }
            else
            {
                // Paused while parked, so the time spent parked is not taken from the level.
                if(runTimeLeft==true)
                {
                    timeLeft = timeLeft - Time.deltaTime;
                }


                string minText = Mathf.Floor(timeLeft / 60).ToString("00");
                string secText = Mathf.Floor(timeLeft % 60).ToString("00") + " ";

                timerText.text = minText + ":" + secText;



                // In the last 20 seconds the alert shows the seconds. It also slides vertically
                // toward the show marker by up to 7 units per frame, with z set to 0.
                if (timeLeft < 21 && timeLeft >= 0)
                {
                    timeLeftAler.GetComponentInChildren<Text>().text = secText;
                    timeLeftAler.transform.position = Vector3.MoveTowards(timeLeftAler.transform.position, new Vector3(timeLeftAler.transform.position.x, timeLeftAlerShow.transform.position.y, 0), 7);
                }


               
            }

            
        }
    }


    //Parking Counter
    void parkingCounterStart()
    {
        // Staying parked pauses the level timer. parkingTime counts down from 4 and starts again
        // when the bus leaves, so the bus must stay parked the whole time.
        runTimeLeft = false;

        parkingCounter.SetActive(true);
        parkingTime = parkingTime - Time.deltaTime;

        if (parkingTime < 0)
        {
            parkingCounter.GetComponentInChildren<Text>().text = "OK";
            if (levelStarted == true)
            {
                GameComplete();
            }
        }
        else
        {
            // At 3.2 seconds left this shows "03".
            parkingCounter.GetComponentInChildren<Text>().text = Mathf.Floor(parkingTime % 60).ToString("00");
        }
    }

    void parkingCounterEnd()
    {
        // Leaving the spot restarts the 4 seconds and resumes the level timer.
        runTimeLeft = true;
        parkingTime = 4;
        parkingCounter.SetActive(false);
    }

    //----Button----


    public void PlayGame()
    {
        ScreenToLoad(StaticScreenName.GameLevelScreen);

        // The banner appears only after the guide has been closed.
        if(PlayerPrefs.GetInt("Guide")==1)
        {
            YunBuAdManager.Instance.ShowBanner(48, "level");
        }
        
    }

    public void GameMenuScreen()
    {
        if (PlayerPrefs.GetInt("Guide") == 1)
        {
            YunBuAdManager.Instance.ShowInterstitial("main");
        }
        

        ScreenToLoad(StaticScreenName.GameMenuScreen);

        // Also removes any bus left over from a level.
        DestroyOldBusObject();
    }

    

    public void GameSettingScreen()
    {
        ScreenToLoad(StaticScreenName.GameSettingScreen);
    }

    public void GameShopScreen()
    {
        if (PlayerPrefs.GetInt("Guide") == 1)
        {           
            YunBuAdManager.Instance.ShowBanner(48, "splash");
        }
        

        Currency.GetComponent<Text>().text = LanguageManager.Instance.GetValueToFormat(1000024, CurrencyManager.instance.GetUserCurrency().ToString());
        
        // Shows the buy or play controls for the body last browsed or selected.
        CheckBusOwnByUser(BusBodyNumber);
        ChangeBusImage(BusBodyNumber);
        DisableNextPreviousButton();
        ScreenToLoad(StaticScreenName.GameShopScreen);

        BusBodyUpdate();
    }


    public void MoreGames()
    {
        
    }

    public void RateUs()
    {
        
    }

    public void FriendGames()
    {
        
    }

    public void GameVolumeChanged()
    {
        
        // Applied at once and stored, so GetUserSettingFromPlayerPrefabs restores it at Start.
        EazyTools.SoundManager.SoundManager.globalVolume = gameVolumeSlider.value;


        PlayerPrefs.SetFloat(StaticKey.GameVolumeSlider, gameVolumeSlider.value);
        
    }

    public void GameMusicToggle()
    {
        // Music and sound are on or off only: volume 1 or 0, stored as 1 or 0.
        if (gameMusicToggle.isOn == true)
        {
            EazyTools.SoundManager.SoundManager.globalMusicVolume = 1;
            PlayerPrefs.SetInt(StaticKey.GameMusicToggle, 1);
        }
        else
        {
            EazyTools.SoundManager.SoundManager.globalMusicVolume = 0;
            PlayerPrefs.SetInt(StaticKey.GameMusicToggle, 0);
        }

        
    }

    public void GameSoundToggle()
    {
        if (gameSoundToggle.isOn == true)
        {
            EazyTools.SoundManager.SoundManager.globalSoundsVolume = 1;
            PlayerPrefs.SetInt(StaticKey.GameSoundToggle, 1);
        }
        else
        {
            EazyTools.SoundManager.SoundManager.globalSoundsVolume = 0;
            PlayerPrefs.SetInt(StaticKey.GameSoundToggle, 0);
        }

        
    }

    public void GameControllerChanged()
    {
        // Any nonzero slider value turns the steering wheel on. Convert.ToInt32 rounds the value
        // for storage, so 1.0 is stored as 1.
        RCC_Settings.instance.useSteeringWheelForSteering = System.Convert.ToBoolean(gameControllerSlider.value);
        PlayerPrefs.SetInt(StaticKey.SteeringWheel, System.Convert.ToInt32(gameControllerSlider.value));
    }

    public void GamePause()
    {
        // The ad is requested before the pause screen sets time scale to 0.
        YunBuAdManager.Instance.ShowInterstitial("pause");

        ScreenToLoad(StaticScreenName.GamePauseScreen);
    }

    /// <summary>
    /// Replays the current LevelNo through StartPlay, which builds a new bus and resets the timers.
    /// The bus still in play, as on the pause screen, is removed first.
    /// </summary>
    public void GameRestart()
    {
        DestroyOldBusObject();
        StartPlay();
    }

    public void GameResume()
    {      
        // Time scale returns to 1 and the timers resume. Pausing left the level state untouched.
        ScreenToLoad(StaticScreenName.GamePlayScreen);

       
    }

    public void GameOver()
    {
        // Cleared first, so Update stops the timer and parking checks at once.
        levelStarted = false;

        ScreenToLoad(StaticScreenName.GameOverScreen);

        YunBuAdManager.Instance.ShowInterstitial("failed");
        DestroyOldBusObject();

    }

    public void GameComplete()
    {
        levelStarted = false;

        // Clears the parked flag and hides the parking counter before any next level.
        parkingScript.VehicleParked = false;
        parkingCounter.SetActive(false);

        int levelScor = 0;
        // The score depends on the seconds left.
        levelScor = ScoreManager.instance.CalculateScore(timeLeft);

        if (levelScor > ScoreManager.instance.GetLevelHighScore(LevelNo))
        {
            ScoreManager.instance.SetLevelHighScore(LevelNo, levelScor);
        }

        // After the high score is raised, so the unlocked level screen shows the new star.
        LevelCompleteByUser();

        levelScore.GetComponent<Text>().text = System.Convert.ToString(levelScor);
        levelHighScore.GetComponent<Text>().text = System.Convert.ToString(ScoreManager.instance.GetLevelHighScore(LevelNo));
        // The bonus amount is only displayed by this line.
        bonusCurrency.GetComponent<Text>().text = System.Convert.ToString(CurrencyManager.instance.CalculateBonusCurrency(levelScor));

        ScreenToLoad(StaticScreenName.GameCompleteScreen);

        YunBuAdManager.Instance.ShowInterstitial("success");
        DestroyOldBusObject();

    }

    public void PlayNextLevel()
    {

        // Advances only when a next level exists, so "04" becomes "05". After the last level, the
        // same level is replayed.
        if (CheckLevelExitOrNot(LevelNo))
        {
            int levelNo = System.Convert.ToInt32(LevelNo);
            levelNo++;
            LevelNo = levelNo.ToString("00");
        }


        StartPlay();
        
    }


    public void ExitGame()
    {
        ScreenToLoad(StaticScreenName.GameExitScreen);
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        GameMenuScreen();
    }


    public void BackButton()
    {
        // Drops the current screen and shows the one before it. Going through ScreenToLoad pushes
        // that screen again, so it is taken off too and the stack holds it once.
        GameScreenStack.Pop();

        // Needs at least two screens on the stack, because Stack.Pop throws
        // InvalidOperationException when the stack is empty.
        ScreenToLoad(GameScreenStack.Pop().ToString());
    }


    

    //------------------------

    void ScreenToLoad(string screen)
    {
        // Every call pushes, going back included, so the stack keeps the history BackButton walks.
        GameScreenStack.Push(screen);

        // Screen GameObjects are matched by name to the StaticScreenName strings.
        foreach (GameObject obj in GameScreens)
        {
            if (obj.name != screen)
            {
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(true);
            }
        }

        // Time scale 0 freezes physics and makes deltaTime 0, which pauses GameTimer and the
        // parking counter on every other screen.
        if (screen == StaticScreenName.GamePlayScreen)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
        }

    }


    IEnumerator SettingPlayerRefranceInRCC_Camera(GameObject v)
    {
        // The wait uses scaled time, so it lasts longer while a screen pauses the game.
        yield return new WaitForSeconds(2f);
        // Finds the camera by the object name "RCCCamera", not through the rccCamera field.
        GameObject.Find("RCCCamera").gameObject.GetComponent<RCC_Camera>().playerCar = v.transform;
    }


    public void LevelCompleteByUser()
    {
        if (CheckLevelExitOrNot(LevelNo))
        {
            // The stored value is the highest completed level number. The menu unlocks one level
            // beyond it.
            int levelCompleteByUser = PlayerPrefs.GetInt(StaticKey.LevelCompleteByUser, 1);

            // Stored 2 and finishing "03" stores 3, which unlocks buttons "01" to "04". Replaying
            // a lower level leaves the value as it is. The whole step runs only when a next level
            // exists.
            if (levelCompleteByUser <= System.Convert.ToInt32(LevelNo))
            {
                PlayerPrefs.SetInt(StaticKey.LevelCompleteByUser, System.Convert.ToInt32(LevelNo));
                UnlockLevelInLevelMenu();
            }
        }


    }

    bool CheckLevelExitOrNot(string lvlNo)
    {
        // Works on the LevelNo field: it raises it by one, looks up that child, and restores it.
        // For "04" it checks "05" and leaves "04".
        int levelNo = System.Convert.ToInt32(LevelNo);
        levelNo++;
        LevelNo = levelNo.ToString("00");


        try
        {
            // Find returns null for a missing child. Reading .gameObject from null throws the
            // NullReferenceException caught below.
            GameObject nextLevel = AllLevels.transform.Find(LevelNo).gameObject;

            levelNo--;
            LevelNo = levelNo.ToString("00");
            return (true);
        }
        catch (System.NullReferenceException)
        {
            levelNo--;
            LevelNo = levelNo.ToString("00");
            return (false);
        }
  
    }

    //-------------------

    void CreatLevelInLevelMenu()
    {
        for (int i = 0; i < UILevelNo; i++)
        {
            GameObject levelButton = Instantiate(Button);
            levelButton.transform.SetParent(LevelScreenContent.transform, false);
            // Each button calls StartPlay, which reads the level number from the pressed button's
            // name.
            levelButton.GetComponent<Button>().onClick.AddListener(StartPlay);
        }
    }


    void UnlockLevelInLevelMenu()
    {
        int childCount = LevelScreenContent.transform.childCount;

        //Set name
        for (int i = 0; i < childCount; i++)
        {
            // Names follow child order, so the first child is "01".
            LevelScreenContent.transform.GetChild(i).gameObject.transform.GetComponent<Button>().name = (i + 1).ToString("00");
            LevelScreenContent.transform.GetChild(i).gameObject.transform.GetComponent<Button>().interactable = false;

            LevelScreenContent.transform.GetChild(i).gameObject.GetComponentInChildren<Text>().text = (i + 1).ToString("00");
            LevelScreenContent.transform.GetChild(i).gameObject.GetComponentInChildren<Text>().enabled = false;

        }

        // Unlocks the completed levels plus one, so a stored 3 enables the first four buttons. The
        // stored value plus one must not exceed the number of buttons.
        for (int i = 0; i < PlayerPrefs.GetInt(StaticKey.LevelCompleteByUser,0) + 1; i++)
        {
            LevelScreenContent.transform.GetChild(i).gameObject.transform.GetComponent<Button>().interactable = true;
            LevelScreenContent.transform.GetChild(i).gameObject.GetComponentInChildren<Text>().enabled = true;
        }

        SetLevelStar();



    }

    /// <summary>
    /// Reads AllLevels children by index, so their order must match the level numbers. Stars are
    /// switched off before the one for the high score is switched on.
    /// </summary>
    void SetLevelStar()
    {
        for (int i = 0; i < PlayerPrefs.GetInt(StaticKey.LevelCompleteByUser, 0); i++)
        {
            GameObject starImage = LevelScreenContent.transform.GetChild(i).gameObject.transform.Find("Star").gameObject;


            // A 90-second level gives 30: one star up to 3000, two up to 6000, three above.
            // Convert.ToInt32 rounds, so 100 seconds gives 33 and limits of 3300 and 6600.
            int lowLimit = System.Convert.ToInt32(AllLevels.transform.GetChild(i).gameObject.GetComponent<LevelSetting>().LevelCompleteTime / 3) * 100;
            int highLimit = System.Convert.ToInt32(AllLevels.transform.GetChild(i).gameObject.GetComponent<LevelSetting>().LevelCompleteTime / 3) * 200;



            // The key is LevelHighScoer plus the two-digit level number.
            int levelHighScor = PlayerPrefs.GetInt(StaticKey.LevelHighScoer + (i + 1).ToString("00"), 0);

            for (int star = 0; star < starImage.transform.childCount; star++)
            {
                starImage.transform.GetChild(star).gameObject.SetActive(false);
            }

            // A negative high score turns on no star.
            if (levelHighScor >= 0 && levelHighScor <= lowLimit)
            {
                starImage.transform.GetChild(0).gameObject.SetActive(true);
            }

            if (levelHighScor > lowLimit && levelHighScor <= highLimit)
            {
                starImage.transform.GetChild(1).gameObject.SetActive(true);
            }

            if (levelHighScor > highLimit)
            {
                starImage.transform.GetChild(2).gameObject.SetActive(true);
            }

        }
    }

    //------------Buying

    public void BusBodyUpdate()
    {
        ChangeBusImage(BusBodyNumber);
        DisableNextPreviousButton();
    }

    public void SelectVehicleBody()
    {
        VehicleBodyMaterial.mainTexture = BusBodyTexture[BusBodyNumber];
        // Saves the browsed index so Start restores it.
        PlayerPrefs.SetInt(StaticKey.BusBodyNumber, BusBodyNumber);
    }

    public void PreviousBody()
    {
        if (BusBodyNumber > 0)
        {
            BusBodyNumber--;
        }

        // The index stops at either end, and the matching button is hidden there as well.
        CheckBusOwnByUser(BusBodyNumber);
        ChangeBusImage(BusBodyNumber);
        DisableNextPreviousButton();

    }

    public void NextBody()
    {
        if (BusBodyNumber < BusBodyTexture.Length - 1)
        {
            BusBodyNumber++;
        }

        CheckBusOwnByUser(BusBodyNumber);
        ChangeBusImage(BusBodyNumber);
        DisableNextPreviousButton();


    }

    void ChangeBusImage(int bNumber)
    {
        BusImage.gameObject.GetComponent<Image>().sprite = BusImages[bNumber];
        // Also puts the browsed body on the shared material, before SelectVehicleBody stores the
        // choice.
        VehicleBodyMaterial.mainTexture = BusBodyTexture[BusBodyNumber];
    }

    void DisableNextPreviousButton()
    {
        if (BusBodyNumber == 0)
        {
            PreviousButton.SetActive(false);
        }
        else
        {
            PreviousButton.SetActive(true);
        }

        if (BusBodyNumber == (BusBodyTexture.Length - 1))
        {
            NextButton.SetActive(false);
        }
        else
        {
            NextButton.SetActive(true);
        }
    }



    void GetUserSettingFromPlayerPrefabs()
    {
        // Defaults are full volume, music and sound on, and steering wheel off. Of these, only the
        // global volume is applied directly here.
        gameVolumeSlider.value = PlayerPrefs.GetFloat(StaticKey.GameVolumeSlider, 1);
        gameMusicToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt(StaticKey.GameMusicToggle, 1));
        gameSoundToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt(StaticKey.GameSoundToggle, 1));
        gameControllerSlider.value = PlayerPrefs.GetInt(StaticKey.SteeringWheel, 0);

        EazyTools.SoundManager.SoundManager.globalVolume = gameVolumeSlider.value;
    }

    void CheckBusOwnByUser(int busBodyNo)
    {
        bool busOwn = false;

        // Body 0 needs no purchase.
        if (busBodyNo == 0)
        {
            busOwn = true;
        }
        else
        {
            // The ownership key is BusOwnByUser followed by the index, so index 3 appends "3".
            busOwn = System.Convert.ToBoolean(PlayerPrefs.GetInt(StaticKey.BusOwnByUser + busBodyNo, 0));
        }

        if (busOwn == true)
        {
            selectScreen.SetActive(false);
            buyScreen.SetActive(false);
            Play.SetActive(true);
        }
        else
        {
            selectScreen.SetActive(false);
            buyScreen.SetActive(true);
            Play.SetActive(false);
        }


        // The cost is shown whether or not the body is owned.
        busCost.GetComponent<Text>().text = LanguageManager.Instance.GetValueToFormat(1000025, BusValue[busBodyNo].ToString());

    }

    public void BuyBus()
    {
        // Checks the cost against the stored currency directly, then marks the body owned before
        // CurrencyManager subtracts the cost. With too little currency nothing changes.
        if (BusValue[BusBodyNumber] <= PlayerPrefs.GetInt(StaticKey.UserCurrency, 0))
        {
            PlayerPrefs.SetInt(StaticKey.BusOwnByUser + BusBodyNumber, 1);


            CurrencyManager.instance.SubtractInUserCurrency(BusValue[BusBodyNumber]);
            Currency.GetComponent<Text>().text = LanguageManager.Instance.GetValueToFormat(1000024, CurrencyManager.instance.GetUserCurrency().ToString());
            CheckBusOwnByUser(BusBodyNumber);
        }
        else
        {

        }
    }


    public void OnCloseGuide()
    {
        // Marks the guide done, so later checks of "Guide" show ads and keep guide panels hidden.
        PlayerPrefs.SetInt("Guide", 1);
        PlayerPrefs.Save();

        GuidePlane.SetActive(false);
    }

    public void DeleteAllGameProgress()
    {
        // Removes every stored key, settings and purchases included. Nothing on screen is
        // refreshed here.
        PlayerPrefs.DeleteAll();
    }
    
    IEnumerator ActiveBusBrake()
    {
        // Sets the handbrake each frame while the countdown object is visible. Yielding null keeps
        // the loop running even at time scale 0.
        while (GO_Counter.activeSelf == true)
        {

            vehicle.GetComponent<RCC_CarControllerV3>().handbrakeInput = 1;

            yield return null;
        }

    }

    void DestroyOldBusObject()
    {
        // Destroys only the first object found with the "Bus" tag.
        Destroy(GameObject.FindWithTag("Bus"));
    }
}
