/*
 * Fills a ticket display with today's date and a from and to place name for the requested level.
 * The level is read from PlayerPrefs under LevelRequested, and the display is rebuilt every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TicketManager : MonoBehaviour 
{
    public Text FromCity;
    public Text ToCity;
    public Text DateText;
    /// <summary>
    /// Used when no LevelRequested key is saved. After a key has been read, the last value read
    /// stays in place.
    /// </summary>
    int LevelRequested = 1;

	// Use this for initialization
	void Start () 
    {
        
	
	}
	
    void DisplayTicketInfo()
    {
        if(PlayerPrefs.HasKey("LevelRequested"))
            LevelRequested = PlayerPrefs.GetInt("LevelRequested");
        // ToShortDateString formats the date using the current culture, so the layout depends on
        // the device settings.
        DateText.text = DateTime.Now.ToShortDateString();
        if (LevelRequested == 1)
        {
            FromCity.text = "Tucson";
            ToCity.text = "Yuma";
        }
        else if (LevelRequested == 2)
        {
            FromCity.text = "Banff";
            ToCity.text = "Jasper";
        }
        else if (LevelRequested == 3)
        {
            FromCity.text = "Boston";
            ToCity.text = "New York";
        }
        else if (LevelRequested == 4)
        {
            FromCity.text = "Denver";
            ToCity.text = "Indianapolis";
        }
        else if (LevelRequested == 5)
        {
            FromCity.text = "Philadelphia";
            ToCity.text = "Baltimore";
        }
        else if (LevelRequested == 6)
        {
            FromCity.text = "City Hall";
            ToCity.text = "Central Terminal";
        }
        else if (LevelRequested == 7)
        {
            FromCity.text = "Terminal 1";
            ToCity.text = "Terminal 3";
        }
        else if (LevelRequested == 8)
        {
            FromCity.text = "Brendam";
            ToCity.text = "Knapford";
        }
        else if(LevelRequested ==10){
            FromCity.text = "Plymouth";
            ToCity.text = "Exeter";

        }
        else if(LevelRequested == 12){
            FromCity.text = "Mathura";
            ToCity.text = "Jhansi";

        }
    }
	// Update is called once per frame
	void Update () 
    {
        // Running this every frame shows a new saved level or a date change without any extra
        // call.
        DisplayTicketInfo();
	}

}
