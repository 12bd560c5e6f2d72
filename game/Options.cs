/*
 * Options screen that loads saved game settings from PlayerPrefs in Start, shows them as localized
 * button labels, and lets the player change them with UI button callbacks or a controller. Each
 * Change method flips or cycles one field and then calls ChangeSettings. ChangeSettings writes
 * every setting back to PlayerPrefs, applies the quality level, saves, and refreshes the labels
 * through UpdateText. Update starts a coroutine that polls the controller about every tenth of a
 * second. A shared selection index decides which button is highlighted and which Change method the
 * confirm button runs. Booleans are stored as the strings True or False, except NewInterface,
 * which is stored as 1 or 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

[System.Serializable]
public class Options : MonoBehaviour
{
    public string PerformanceLevel;
    public bool OppositeTrain;
    public bool CrashesEnabled;
    public bool Metric;
    public bool Leaderboards;
    public bool RealSpeed;

    public bool LeaderboardButton;
    public bool MoreGamesButton;

    public bool SliderEnabled;
    public bool SliderSpeed;

    public bool StartStopped;

    public bool NewInterface;
    public Text TextQulity;
    public Text TextUnits;
    public Text TextSpeed;
    public Text TextStart;
    public Text TextDerailments;
    public Text TextOppositeTrain;
    public Text TextRealSpeed;
    public Text TextInterface;
    public Text TextLeaderboards;


    public Text TextLanguage;

    /// <summary>
    /// Position in the language manager's culture list of the next language that
    /// ChangeSelectedLanguage applies; it advances after each apply and wraps to 0.
    /// </summary>
    private int LanguageIndex = 2;

    private LanguageManager thisLanguageManager;
    /// <summary>
    /// Update indexes this as controlIndex - 1, so entry 0 is the quality button and the array
    /// needs eleven entries in the order CaptureController dispatches, ending with the back button.
    /// </summary>
    public Button[] OptionsButtons;
    public GameObject CameraTarget;

    /// <summary>
    /// 0 means nothing is selected; 1 to 11 select a button. CaptureController keeps it within
    /// 0..11.
    /// </summary>
    private int controlIndex = 0;
    /// <summary>
    /// True while a SlowCaptureController coroutine is waiting, so Update starts at most one at a
    /// time.
    /// </summary>
    bool ControllerWaiting;
    /// <summary>
    /// Defaults in place before Start runs. Start overrides most of them from saved keys, but
    /// SliderSpeed and LeaderboardButton are never read there and keep these values.
    /// </summary>
    public Options()
    {
        PerformanceLevel = "Low";
        Metric = true;
        CrashesEnabled = true;
        LeaderboardButton = true;
        SliderSpeed = true;
        SliderEnabled = true;
        StartStopped = false;
    }
    public void Start()
    {
        // Must be set before UpdateText at the end of Start, which reads every label through it.
        thisLanguageManager = LanguageManager.Instance;
        // Leaderboards stays on unless the stored string is exactly False.
        Leaderboards = true;

        if (PlayerPrefs.HasKey("Leaderboards"))
        {
            if (PlayerPrefs.GetString("Leaderboards") == "False")
            {
                Leaderboards = false;
            }

        }

        // StartStopped turns on only for a stored True.
        StartStopped = false;
        //Off by default

        if (PlayerPrefs.HasKey("StartStopped"))
        {
            if (PlayerPrefs.GetString("StartStopped") == "True")
            {
                StartStopped = true;
            }

        }
        RealSpeed = true;

        if (PlayerPrefs.HasKey("RealSpeed"))
        {
            if (PlayerPrefs.GetString("RealSpeed") == "False")
            {
                RealSpeed = false;
            }
        }

        if (PlayerPrefs.HasKey("PerformanceLevel"))
        {

            // Start only uses the name for the label; the quality level itself is applied only
            // when ChangeSettings runs.
            PerformanceLevel = PlayerPrefs.GetString("PerformanceLevel");
        }
        else
        {
            PerformanceLevel = "Low";
        }

        // Only a stored False turns derailments off; anything else leaves the constructor default
        // of true.
        if (PlayerPrefs.GetString("CrashesEnabled") != null)
        {
            if (PlayerPrefs.GetString("CrashesEnabled") == "False")
            {
                CrashesEnabled = false;
            }
        }

        // OppositeTrain ends up true only for a stored True.
        if (PlayerPrefs.GetString("OppositeTrain") != null)
        {
            if (PlayerPrefs.GetString("OppositeTrain") == "True")
            {
                OppositeTrain = true;
            }
            else
            {
                OppositeTrain = false;
            }
        }

        // A missing key keeps the metric default, while any stored value other than True switches
        // to imperial.
        if (PlayerPrefs.HasKey("Metric"))
        {
            if (PlayerPrefs.GetString("Metric") == "True")
            {
                Metric = true;
            }
            else
            {
                Metric = false;
            }
        }

        // The slider follows the same rule as Metric, read from the key Slider.
        if (PlayerPrefs.HasKey("Slider"))
        {
            if (PlayerPrefs.GetString("Slider") == "True")
            {
                SliderEnabled = true;
            }
            else
            {
                SliderEnabled = false;
            }
        }

        // NewInterface is read as an int, unlike the others, and defaults to on when it was never
        // saved.
        if (PlayerPrefs.HasKey("NewInterface"))
        {
            if (PlayerPrefs.GetInt("NewInterface") == 1)
            {
                NewInterface = true;
            }
            else
            {
                NewInterface = false;
            }

        }
        else
        {
            NewInterface = true;
        }

        UpdateText();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape goes straight to scene 0 without saving here; each ChangeSettings call has
            // already saved.
            Application.LoadLevel(0);
        }
        if (!ControllerWaiting)
        {
            // Polling through a coroutine spaces controller reads about 0.1 s apart, so a held
            // stick moves one button per poll instead of one per frame.
            StartCoroutine(SlowCaptureController());
        }

        // Turns this object to face CameraTarget every frame, so CameraTarget must be assigned.
        transform.LookAt(CameraTarget.transform);

        // Every button is reset to white each frame and then the selected one is grayed, so only
        // one highlight shows.
        foreach (Button AButton in OptionsButtons)
        {
            AButton.image.color = UnityEngine.Color.white;
        }

        //highlight selected button
        if (controlIndex > 0)
        {
            // Example: controlIndex 3 grays OptionsButtons[2], the same entry whose confirm runs
            // ChangeSlider.
            OptionsButtons[controlIndex - 1].image.color = UnityEngine.Color.gray;
        }

    }

    IEnumerator SlowCaptureController()
    {
        // The flag is set before the wait so Update skips starting another coroutine, and it is
        // cleared before CaptureController so the next frame can schedule the next poll.
        ControllerWaiting = true;
        yield return new WaitForSeconds(0.1f);
        ControllerWaiting = false;
        CaptureController();
    }

    void ChangeSelectedLanguage()
    {

        // Applies the language at the current index first, then advances. With the index starting
        // at 2, the first press applies entry 2 and leaves the index at 3, or at 0 if the list
        // holds only three languages.
        thisLanguageManager.ChangeLanguage(thisLanguageManager.AvailableLanguagesCultureInfo[LanguageIndex].Name);
        LanguageIndex++;

        if (LanguageIndex >= thisLanguageManager.AvailableLanguages.Count)
        {
            LanguageIndex = 0;
        }

        // Saves the new code under Lang and relabels the screen.
        ChangeSettings();
    }
    public void ChangePerformanceLevel()
    {
        // Cycle: Low, Medium, High, Very High, Very Low, then back to Low. Any unrecognized string
        // restarts at Low.
        if (PerformanceLevel == "Low")
        {
            PerformanceLevel = "Medium";
            ChangeSettings();

        }
        else if (PerformanceLevel == "Medium")
        {
            PerformanceLevel = "High";
            ChangeSettings();
        }
        else if (PerformanceLevel == "High")
        {
            PerformanceLevel = "Very High";
            ChangeSettings();
        }
        else if (PerformanceLevel == "Very High")
        {
            // Choosing Very Low also turns the opposite train off.
            PerformanceLevel = "Very Low";
            OppositeTrain = false;
            ChangeSettings();
        }
        else
        {
            PerformanceLevel = "Low";
            ChangeSettings();
        }
    }
    public void ChangeCrashes()
    {
        CrashesEnabled = !CrashesEnabled;
        ChangeSettings();
    }
    public void ChangeUnits()
    {
        Metric = !Metric;
        ChangeSettings();
    }

    public void ChangeLanguage()
    {
        // ChangeSelectedLanguage already saves and relabels, and ChangeSettings here repeats that.
        ChangeSelectedLanguage();
        ChangeSettings();
    }

    public void ChangeOppositeTrain()
    {
        OppositeTrain = !OppositeTrain;
        ChangeSettings();
    }

    public void ChangeSlider()
    {
        SliderEnabled = !SliderEnabled;
        ChangeSettings();
    }

    public void ChangeRealSpeed()
    {
        RealSpeed = !RealSpeed;
        ChangeSettings();
    }

    public void ChangeStart()
    {
        StartStopped = !StartStopped;
        ChangeSettings();
    }

    public void BackToMenu()
    {
        Application.LoadLevel(0);
    }

    public void ChangeLeaderboards()
    {
        Leaderboards = !Leaderboards;
        ChangeSettings();
    }

    public void ChangeInterface()
    {
        NewInterface = !NewInterface;
        ChangeSettings();
    }
    public void CaptureController()
    {
        // GetButton stays true while the button is held, so a held confirm repeats the action on
        // every poll. controlIndex 0 matches no branch and does nothing.
        if (Input.GetButton("Fire1"))
        {
            if (controlIndex == 1)
            {
                ChangePerformanceLevel();
            }
            else if (controlIndex == 2)
            {
                ChangeUnits();
            }
            else if (controlIndex == 3)
            {
                ChangeSlider();
            }
            else if (controlIndex == 4)
            {
                ChangeStart();
            }
            else if (controlIndex == 5)
            {
                ChangeCrashes();
            }
            else if (controlIndex == 6)
            {
                ChangeOppositeTrain();
            }
            else if (controlIndex == 7)
            {
                ChangeRealSpeed();
            }
            else if (controlIndex == 8)
            {
                ChangeInterface();
            }
            else if (controlIndex == 9)
            {
                ChangeLanguage();
            }
            else if (controlIndex == 10)
            {
                ChangeLeaderboards();
            }
            else if (controlIndex == 11)
            {
                BackToMenu();
            }

        }
        // Fire7 leaves for scene 0, like Escape and BackToMenu.
        if (Input.GetButton("Fire7"))
        {
            Application.LoadLevel(0);
        }

        // The two axes use opposite signs: Vertical3 positive moves down the list and Vertical
        // positive moves up. Both are checked, so they can cancel each other in one poll.
        if (Input.GetAxis("Vertical3") > 0.5f)
        {
            controlIndex++;
        }

        if (Input.GetAxis("Vertical3") < -0.5f)
        {
            controlIndex--;
        }
        if (Input.GetAxis("Vertical") > 0.5f)
        {
            controlIndex--;
        }

        if (Input.GetAxis("Vertical") < -0.5f)
        {
            controlIndex++;
        }

        // Wraps within 0..11. Stepping past 11 lands on 0 (no selection), and stepping below 0
        // lands on 11, the back button.
        if (controlIndex > 11)
        {
            controlIndex = 0;
        }
        if (controlIndex < 0)
        {
            controlIndex = 11;
        }


    }
    public void UpdateText()
    {
        // Any level string outside the four named ones, including Very Low, shows the Very Low
        // label.
        if (PerformanceLevel == "Low")
        {
            TextQulity.text = thisLanguageManager.GetTextValue("Options.QualityLow");

        }
        else if (PerformanceLevel == "Medium")
        {
            TextQulity.text = thisLanguageManager.GetTextValue("Options.QualityMedium");

        }
        else if (PerformanceLevel == "High")
        {
            TextQulity.text = thisLanguageManager.GetTextValue("Options.QualityHigh");

        }
        else if (PerformanceLevel == "Very High")
        {
            TextQulity.text = thisLanguageManager.GetTextValue("Options.QualityVeryHigh");
        }
        else
        {
            TextQulity.text = thisLanguageManager.GetTextValue("Options.QualityVeryLow");
        }

        if (CrashesEnabled)
        {
            TextDerailments.text = thisLanguageManager.GetTextValue("Options.DerailmentOn");
        }
        else
        {
            TextDerailments.text = thisLanguageManager.GetTextValue("Options.DerailmentOff");
        }

        if (Metric)
        {
            TextUnits.text = thisLanguageManager.GetTextValue("Options.UnitsMetric");
        }
        else
        {
            TextUnits.text = thisLanguageManager.GetTextValue("Options.UnitsImperial");
        }

        // GetLanguage returns the language's own name, not a localized key.
        TextLanguage.text = GetLanguage();

        if (!SliderEnabled)
        {
            TextSpeed.text = thisLanguageManager.GetTextValue("Options.ButtonSpeed");
        }
        else
        {
            TextSpeed.text = thisLanguageManager.GetTextValue("Options.SliderSpeed");

        }

        if (StartStopped)
        {
            TextStart.text = thisLanguageManager.GetTextValue("Options.StartStopped");
        }
        else
        {
            TextStart.text = thisLanguageManager.GetTextValue("Options.StartRunning");

        }

        if (!OppositeTrain)
        {
            TextOppositeTrain.text = thisLanguageManager.GetTextValue("Options.OppositeNotEnabled");

        }
        else
        {
            TextOppositeTrain.text = thisLanguageManager.GetTextValue("Options.OppositeEnabled");

        }

        if (RealSpeed)
        {
            TextRealSpeed.text = thisLanguageManager.GetTextValue("Options.RealSpeed");

        }
        else
        {
            TextRealSpeed.text = thisLanguageManager.GetTextValue("Options.FixedSpeed");

        }
        if (Leaderboards)
        {
            TextLeaderboards.text = thisLanguageManager.GetTextValue("Options.LeaderboardsEnabled");

        }
        else
        {
            TextLeaderboards.text = thisLanguageManager.GetTextValue("Options.LeaderboardsDisabled");

        }

        if (NewInterface)
        {
            TextInterface.text = thisLanguageManager.GetTextValue("Options.NewInterface");

        }
        else
        {
            TextInterface.text = thisLanguageManager.GetTextValue("Options.OldInterface");

        }




    }
    public void ChangeSettings()
    {

        // Booleans are written as True or False strings to match the exact comparisons in Start.
        if (CrashesEnabled)
        {
            PlayerPrefs.SetString("CrashesEnabled", "True");

        }
        else
        {
            PlayerPrefs.SetString("CrashesEnabled", "False");
        }

        if (Leaderboards)
        {
            PlayerPrefs.SetString("Leaderboards", "True");

        }
        else
        {
            PlayerPrefs.SetString("Leaderboards", "False");
        }

        if (StartStopped)
        {
            PlayerPrefs.SetString("StartStopped", "True");

        }
        else
        {
            PlayerPrefs.SetString("StartStopped", "False");
        }



        // The level name is saved as is. The index mapping below is Very Low 0, Low 1, Medium 2,
        // High 3 and Very High 4, and the true argument also applies changes Unity treats as
        // expensive. An unknown name is still saved but changes no quality level.
        PlayerPrefs.SetString("PerformanceLevel", PerformanceLevel);

        if (PerformanceLevel == "Low")
        {
            QualitySettings.SetQualityLevel(1, true);
        }
        else if (PerformanceLevel == "Medium")
        {
            QualitySettings.SetQualityLevel(2, true);
        }
        else if (PerformanceLevel == "High")
        {
            QualitySettings.SetQualityLevel(3, true);
        }
        else if (PerformanceLevel == "Very High")
        {
            QualitySettings.SetQualityLevel(4, true);
        }
        else if (PerformanceLevel == "Very Low")
        {
            QualitySettings.SetQualityLevel(0, true);
        }

        if (RealSpeed)
        {
            PlayerPrefs.SetString("RealSpeed", "True");

        }
        else
        {
            PlayerPrefs.SetString("RealSpeed", "False");

        }

        if (OppositeTrain)
        {
            PlayerPrefs.SetString("OppositeTrain", "True");

        }
        else
        {
            PlayerPrefs.SetString("OppositeTrain", "False");
        }

        if (Metric)
        {
            PlayerPrefs.SetString("Metric", "True");

        }
        else
        {
            PlayerPrefs.SetString("Metric", "False");
        }

        if (SliderEnabled)
        {
            PlayerPrefs.SetString("Slider", "True");

        }
        else
        {
            PlayerPrefs.SetString("Slider", "False");
        }

        // Lang records the language manager's current code.
        PlayerPrefs.SetString("Lang", thisLanguageManager.language);

        if (NewInterface)
        {
            PlayerPrefs.SetInt("NewInterface", 1);

        }
        else
        {
            PlayerPrefs.SetInt("NewInterface", 0);

        }

        // Writes to disk before relabelling, so a change survives quitting from this screen.
        PlayerPrefs.Save();
        UpdateText();
    }

    public string GetLanguage()
    {

        // Maps the current code to its native name; any other code is returned unchanged, so nl
        // would show as nl.
        if (thisLanguageManager.language == "en")
        {
            return "English";
        }
        if (thisLanguageManager.language == "de")
        {
            return "Deutsch";
        }
        if (thisLanguageManager.language == "pl")
        {
            return "Polski";
        }
        if (thisLanguageManager.language == "fr")
        {
            return "Français";
        }

        if (thisLanguageManager.language == "es")
        {
            return "Español";
        }
        if (thisLanguageManager.language == "it")
        {
            return "Italiano";
        }
        if (thisLanguageManager.language == "pt")
        {
            return "Português";
        }
        if (thisLanguageManager.language == "ru")
        {
            return "Pусский";
        }

        return thisLanguageManager.language;
    }

}
