/*
 * Runs the main menu. On start it applies the saved or system language, picks a quality level from
 * the device on the first run, writes default gameplay settings into PlayerPrefs and restores the
 * last selected route. NextLevel and PrevLevel step through the route list, and
 * DisplayCurrentLevel saves the choice and a matching LevelRequested value, then shows the route's
 * name and preview. A joystick or keys can move a highlight across four buttons; input is polled
 * about every 0.1 seconds. StartSelectedLevel and LoadOptionsScene show the loading overlay and
 * load a scene by build index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Menu3D : MonoBehaviour {

    public Texture Logo;
    public AudioClip Whislte;
    public Texture TwitterButton;
    public Texture MoreGamesButton;

    private LanguageManager thisLanguageManager;
    //controller

    private int controlIndex;
    /// <summary>
    /// True while a SlowCaptureController wait is pending, so Update never starts a second one at
    /// the same time.
    /// </summary>
    private bool ControllerWaiting;

    public GameObject LoadingBackground;

    /// <summary>
    /// Holds one preview sprite per route. Its length decides where NextLevel and PrevLevel wrap,
    /// and DisplayCurrentLevel indexes it directly, so every reachable index needs an entry.
    /// </summary>
    public Sprite[] LevelBackgrounds;
    public Image CurrentBackground;
    /// <summary>
    /// The menu position of the selected route, not a scene index; DisplayCurrentLevel maps it to a
    /// LevelRequested number.
    /// </summary>
    public int CurrentLevel;

    public Text SceneName;
    public Text OptionName;
    public Text StartName;

    //buttons
    public Button NextButton;
    public Button PrevButton;
    public Button StartButton;
    public Button OptionButton;
    public Button LeaderBoardsButton;

    public GameObject CameraTarget;
    // Use this for initialization
    void Start () {

        thisLanguageManager = LanguageManager.Instance;

        this.GetComponent<AudioSource>().PlayOneShot(Whislte, 1f);

        // Releases assets left over from the previous scene when the menu opens.
        Resources.UnloadUnusedAssets(); 
        LoadingBackground.SetActive(false);

        //Language

        if (PlayerPrefs.HasKey("Lang"))
        {


            // Only these six codes are applied again; any other saved code triggers no language
            // change.
            if (PlayerPrefs.GetString("Lang") == "pl")
            {
                thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
            }
            else if (PlayerPrefs.GetString("Lang") == "de")
            {
                thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
            }
            else if (PlayerPrefs.GetString("Lang") == "en")
            {
                thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
            }
            else if (PlayerPrefs.GetString("Lang") == "it")
            {
                thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
            }
            else if (PlayerPrefs.GetString("Lang") == "pt")
            {
                thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
            }
            else if (PlayerPrefs.GetString("Lang") == "ru")
            {

                thisLanguageManager.ChangeLanguage(PlayerPrefs.GetString("Lang"));
            }
           


        }
        else
        {
            //is system lanagage supported
            
            if (thisLanguageManager.IsLanguageSupported(thisLanguageManager.GetSystemLanguage()))
            {
                // With no saved choice, the device language becomes the default only when the
                // manager supports it.
                thisLanguageManager.SetDefaultLanguage(thisLanguageManager.GetSystemLanguage());
            }
        }
        // Quality detection runs only while no PerformanceLevel key exists; once a level is saved,
        // this block is skipped on every later start.
        if (!PlayerPrefs.HasKey("PerformanceLevel"))
        {
            // These two graphics device names are set to quality 1 whatever their memory.
            if (SystemInfo.graphicsDeviceName == "Adreno (TM) 225" || SystemInfo.graphicsDeviceName == "PowerVR SGX540")
            {

                QualitySettings.SetQualityLevel(1,false);
                PlayerPrefs.SetString("PerformanceLevel", "Low");
            }
            else
            {
                //graphichs mid range or hight
                if (SystemInfo.systemMemorySize >= 4048)
                {
                    QualitySettings.SetQualityLevel(4, false);
                    PlayerPrefs.SetString("PerformanceLevel", "Very High");
                }
                else if (SystemInfo.systemMemorySize >= 2048)
                {
                    QualitySettings.SetQualityLevel(3, false);
                    PlayerPrefs.SetString("PerformanceLevel", "High");
                }
                else if (SystemInfo.systemMemorySize > 1024)
                {
                    QualitySettings.SetQualityLevel(2, false);
                    PlayerPrefs.SetString("PerformanceLevel", "Medium");
                  
                }
                else if (SystemInfo.systemMemorySize < 513)
                {
                    QualitySettings.SetQualityLevel(0, false);
                    PlayerPrefs.SetString("PerformanceLevel", "Very Low");
                    // Very low memory also turns off oncoming trains. The default below is written
                    // only when the key is missing, so this "False" stays.
                    PlayerPrefs.SetString("OppositeTrain", "False");

                }
                else if (SystemInfo.systemMemorySize <= 1024)
                {
                    QualitySettings.SetQualityLevel(1, false);
                    PlayerPrefs.SetString("PerformanceLevel", "Low");
                    
                }
                else{
                    QualitySettings.SetQualityLevel(2, false);
                    PlayerPrefs.SetString("PerformanceLevel", "Medium");
                 

                }
            }
        }
        //set default horn
        if (!PlayerPrefs.HasKey("Slider"))
        {
            // Defaults are written only when a key is absent, so choices the player already saved
            // are kept.
            PlayerPrefs.SetString("Slider", "True");
        }

        if (!PlayerPrefs.HasKey("OppositeTrain"))
        {
            PlayerPrefs.SetString("OppositeTrain", "True");
        }
        // Night and Rain are reset to off on every menu start, unlike the other settings.
        PlayerPrefs.SetString("Night", "False");
        PlayerPrefs.SetString("Rain", "False");


        //get prev game settings
        if (PlayerPrefs.HasKey("CurrentLevel"))
        {
            CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        }

        //hide leaderboads button


        if (PlayerPrefs.HasKey("Leaderboards"))
        {

            // The leaderboards button is hidden only for an exact saved "False"; a missing key
            // leaves it visible.
            if (PlayerPrefs.GetString("Leaderboards") == "False")
            {
                LeaderBoardsButton.gameObject.SetActive(false);
            }
          
        }

        // Applies the restored CurrentLevel. It also rewrites LevelRequested, so the saved request
        // matches the menu selection from the start.
        DisplayCurrentLevel();
        OptionName.text = thisLanguageManager.GetTextValue("Menu.Options");
        StartName.text = thisLanguageManager.GetTextValue("Menu.Start");

        
        // 0 means no button is highlighted.
        controlIndex = 0;

    }

    void Update(){

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        //wait x seconds before capturing input
        if (!ControllerWaiting)
        {
            // StartCoroutine runs the coroutine up to its first yield at once, so
            // ControllerWaiting is already true on return. Input is therefore read about every 0.1
            // seconds, not every frame.
            StartCoroutine(SlowCaptureController());
            
        }


        // Turns this object toward CameraTarget every frame.
        transform.LookAt(CameraTarget.transform);


        // All four buttons are reset to white first, then only the one matching controlIndex is
        // greyed; 0 leaves them all white.
        NextButton.image.color = Color.white;
        StartButton.image.color = Color.white;
        PrevButton.image.color = Color.white;
        OptionButton.image.color = Color.white;

        if(controlIndex == 1)
        {
            PrevButton.image.color = Color.gray;
            
        }
        else if(controlIndex == 2)
        {
            NextButton.image.color = Color.gray;
        }
        else if (controlIndex == 3)
        {
            StartButton.image.color = Color.gray;
        }
        else if (controlIndex == 4)
        {
            OptionButton.image.color = Color.gray;
        }
    }

    private IEnumerator SlowCaptureController()
    {

        ControllerWaiting = true;
        yield return new WaitForSeconds(0.1f);
        ControllerWaiting = false;

        // Input is read after the wait ends, so a press is handled 0.1 seconds after the coroutine
        // starts.
        CaptureController();

    }
    public void CaptureController()
    {

        // GetButton reports a held button, so holding Fire1 acts again on every poll.
        if (Input.GetButton("Fire1"))
        {
            if(controlIndex == 1)
            {
                PrevLevel();
            }else if(controlIndex == 2)
            {
                NextLevel();
            }else if (controlIndex == 3)
            {
                StartSelectedLevel();
            }
            else if (controlIndex == 4)
            {
                LoadOptionsScene();
            }
        }

        // Each axis pushed past half deflection adds or subtracts one step, and the checks add up:
        // pushing Horizontal and Horizontal3 right together moves two steps in one poll. Vertical
        // is inverted, so pushing up moves the highlight back.
        if (Input.GetAxis("Vertical3") > 0.5f)
        {
            controlIndex += 1;
        }
        if (Input.GetAxis("Vertical3") < -0.5f)
        {
            controlIndex -= 1;
        }
        if (Input.GetAxis("Horizontal3") > 0.5f)
        {
            controlIndex += 1;
        }
        if (Input.GetAxis("Horizontal3") < -0.5f)
        {
            controlIndex -= 1;
        }


        if (Input.GetAxis("Horizontal") > 0.5f)
        {
            controlIndex += 1;
        }
        if (Input.GetAxis("Horizontal") < -0.5f)
        {
            controlIndex -= 1;
        }

        if (Input.GetAxis("Vertical") > 0.5f)
        {
            controlIndex -= 1;
        }
        if (Input.GetAxis("Vertical") < -0.5f)
        {
            controlIndex += 1;
        }
        // Out-of-range values drop to 0, not to the other end. From 4, one step forward gives 0;
        // from 1, one step back also gives 0. In both cases nothing is highlighted.
        if(controlIndex > 4)
        {
            controlIndex = 0;
        }

        if(controlIndex < 1)
        {
            controlIndex = 0;
        }
    }
    public void TwitterFollow()
    {

        Application.OpenURL("https://twitter.com/branoLia");

    }

    public void FacebookFollow()
    {

        Application.OpenURL("https://www.facebook.com/branoLia/");

    }

    public void SetLoading()
    {

        LoadingBackground.SetActive(true);
       

    }
    
    public void MoreGames()
    {

        Application.OpenURL("https://play.google.com/store/apps/developer?id=3583+Bytes");

    }

    public void NextLevel()
    {

        CurrentLevel += 1;
        // Wraps past the last sprite back to the first; with 11 sprites, moving on from 10 gives
        // 0.
        if(CurrentLevel > (LevelBackgrounds.Length - 1))
        {
            CurrentLevel = 0;

        }

        DisplayCurrentLevel();

    }

    public void PrevLevel()
    {
        CurrentLevel -= 1;
        if (CurrentLevel < 0)
        {
            // Moving back from the first route wraps to the last sprite index.
            CurrentLevel = (LevelBackgrounds.Length - 1);

        }
        DisplayCurrentLevel();

    }

    public void DisplayCurrentLevel()
    {

        // Saves the menu position so the next menu start restores this route.
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);

        // Menu positions and LevelRequested numbers follow different orders; for example, position
        // 0 requests 10 and position 8 requests 1.
        if (CurrentLevel == 0)
        {
            
            PlayerPrefs.SetInt("LevelRequested",10);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.SouthernEngland");

        }
        else if (CurrentLevel == 1)
        {
            PlayerPrefs.SetInt("LevelRequested", 2);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.MountainPass");

        }
        else if (CurrentLevel == 2)
        {
            PlayerPrefs.SetInt("LevelRequested", 4);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.CountryLoop");

        }
        else if (CurrentLevel == 3)
        {
            PlayerPrefs.SetInt("LevelRequested", 12);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.India");

        }
        else if (CurrentLevel == 4)
        {
            PlayerPrefs.SetInt("LevelRequested", 6);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.Subway");

        }
        else if (CurrentLevel == 5)
        {
            PlayerPrefs.SetInt("LevelRequested", 3);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.PortOfCall");

        }
        else if (CurrentLevel == 6)
        {
            PlayerPrefs.SetInt("LevelRequested", 5);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.Metropolis");

        }
        else if (CurrentLevel == 7)
        {
            PlayerPrefs.SetInt("LevelRequested", 7);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.Airport");

        }
        else if (CurrentLevel == 8)
        {
            PlayerPrefs.SetInt("LevelRequested", 1);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.Desert");

        }
        else if (CurrentLevel == 9)
        {
            PlayerPrefs.SetInt("LevelRequested", 8);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.KidsScene");

        }else if(CurrentLevel == 10)
        {

            PlayerPrefs.SetInt("LevelRequested", 14);
            SceneName.text = thisLanguageManager.GetTextValue("Menu.CustomEnvironment");
        }

        // Reads LevelBackgrounds at CurrentLevel after the prefs and name are already written, so
        // the index must lie inside the array.
        CurrentBackground.sprite = LevelBackgrounds[CurrentLevel];

    }

    public void StartSelectedLevel()
    {


        // The overlay is shown before the analytics event and the load call.
        SetLoading();

        string MenuName =  "StartLevel";
        Dictionary<string, object> eventValue = new Dictionary<string, object>();
        // The event records the menu position, not the LevelRequested number.
        eventValue.Add("Level",CurrentLevel);
        Analytics.CustomEvent(MenuName, eventValue);

        // Positions 9 and 10 load build indices 13 and 15. All other positions load build index
        // 11, and for those routes the only difference here is the LevelRequested value that
        // DisplayCurrentLevel saved.
        if (CurrentLevel == 9)
        {
            //load kids scene
            Application.LoadLevel(13);
        }else if(CurrentLevel == 10)
        {
            //load custom scene
            Application.LoadLevel(15);
        }
        else
        {
            //load game scene
            Application.LoadLevel(11);
        }
       

    }

    public void LoadOptionsScene()
    {
        // Overwrites LevelRequested with 9, replacing the route request until DisplayCurrentLevel
        // runs again.
        PlayerPrefs.SetInt("LevelRequested", 9);
        SetLoading();

        Application.LoadLevel(9);
    }
   

}
