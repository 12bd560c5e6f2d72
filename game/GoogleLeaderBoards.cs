/*
 * Shows the saved score, crash count and distance on the score screen. Awake reads the three
 * values from PlayerPrefs, Start reads the distance unit preference, and each OnGUI pass writes
 * the values into the three Text fields and draws a share button sized to the screen width. The
 * saved values are only read here, never written. The share button appears only when leaderboards
 * are enabled, and pressing it only logs a message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GoogleLeaderBoards : MonoBehaviour {

    public Texture ShareButton;
    public GUISkin ShareGUISkin;

 
    private string LeaderBoard = "YOUR_LEADERBOARD_ID";

    private LanguageManager thisLanguageManager;
    //saved scores
    public int Score;
    public int Crashes;
    public int DistanceTraveled;
    /// <summary>
    /// True shows kilometres and false shows miles; Start sets it from the saved preference.
    /// </summary>
    private bool Metric = true;
    //if score is updated display new high score
    public bool ShowLeaderBoards;

    public GameObject LoadingText;
    public GameObject LoadingBackground;

    public Text ScoreText;
    public Text CrashesText;
    public Text DistanceText;

    // Use this for initialization
    void Awake () {

        // Each saved value falls back to 0 when its key has never been written, for example on a
        // first launch.
        if (PlayerPrefs.HasKey("Score"))
        {
            Score = PlayerPrefs.GetInt("Score");
        }
        else
        {
            Score = 0;
        }

        if (PlayerPrefs.HasKey("Crashes"))
        {
            Crashes = PlayerPrefs.GetInt("Crashes");
        }
        else
        {
            Crashes = 0;
        }

        if (PlayerPrefs.HasKey("DistanceTraveled"))
        {
            DistanceTraveled = PlayerPrefs.GetInt("DistanceTraveled");
        }
        else
        {
            DistanceTraveled = 0;
        }
       

	}
	
	void Start () {

        thisLanguageManager = LanguageManager.Instance;

        Metric = true;
        //optional measurement system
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
        else
        {
            Metric = true;

        }

    }

    private IEnumerator WaitToShowLeaderboard()
    {


        yield return new WaitForSeconds(1.0f);

    }

    private void ShareScore()
    {
        Debug.Log("Share Score");

    }

    void Update () {
	
	}

    void OnGUI()
    {
        // Nothing is drawn or refreshed while the loading overlay is active, so the texts keep
        // their last values during a scene load.
        if (LoadingBackground.activeInHierarchy == true)
        {
            //leave
            return;
        }
        GUI.skin = ShareGUISkin;

        // Font sizes step down in four width bands; for example, a screen 1000 pixels wide gets
        // the 21/25/28 set. The skin object itself is changed, so the sizes stay set between
        // frames.
        if (Screen.width >= 1200)
        {
            ShareGUISkin.button.fontSize = 30;
            ShareGUISkin.box.fontSize = 30;
            ShareGUISkin.textArea.fontSize = 40;


        }
        else if (Screen.width > 900)
        {
            ShareGUISkin.button.fontSize = 21;
            ShareGUISkin.box.fontSize = 25;
            ShareGUISkin.textArea.fontSize = 28;

        }
        else if (Screen.width > 600)
        {
            ShareGUISkin.button.fontSize = 19;
            ShareGUISkin.box.fontSize = 19;
            ShareGUISkin.textArea.fontSize = 23;
        }
        else
        {
            ShareGUISkin.button.fontSize = 14;
            ShareGUISkin.box.fontSize = 14;
            ShareGUISkin.textArea.fontSize = 18;
        }

     
        Rect ShareButtonRect = GUIHelper.screenRect(0.125f, 0.62f, 0.25f, 0.15f);
        // When the saved setting exists, it must be "True" and ShowLeaderBoards must also be true.
        // When no setting is saved, ShowLeaderBoards alone decides.
        if (PlayerPrefs.HasKey("Leaderboards"))
        {
            
            String Leaderboards = PlayerPrefs.GetString("Leaderboards");
            //if user has signed out override
            if (ShowLeaderBoards == false)
            {
                Leaderboards = "False";
            }


            if (Leaderboards == "True")
            {
                if (GUI.Button(ShareButtonRect, ShareButton)){

                    ShareScore();
                   
                }
            }

        }
        else
        {
            if (ShowLeaderBoards)
            {
                if (GUI.Button(ShareButtonRect, ShareButton))
                {
                    ShareScore();
                   
                }
            }

        }

        Rect ScoreRect = GUIHelper.screenRect(0.05f, 0.3f, 0.4f, 0.12f);
        Rect DistanceRect = GUIHelper.screenRect(0.05f, 0.4f, 0.4f, 0.12f);
        Rect CrashesRect = GUIHelper.screenRect(0.05f, 0.5f, 0.4f, 0.12f);

        // The texts are rebuilt on every OnGUI call, so a language change appears on the next
        // repaint.
        ScoreText.text = thisLanguageManager.GetTextValue("Menu.Score") + Score;

        if (Metric == false)
        {

            // Miles are truncated, not rounded: 100 km gives 62.1371, which is shown as 62 mi.
            DistanceText.text = thisLanguageManager.GetTextValue("Menu.Distance") + ":" + ((int)(DistanceTraveled * 0.621371f)) + " mi";

        }
        else
        {

            DistanceText.text = thisLanguageManager.GetTextValue("Menu.Distance") + ":" + DistanceTraveled + " km";

        }


        CrashesText.text = thisLanguageManager.GetTextValue("Menu.Crashes") + ":" + Crashes;


    }
}
