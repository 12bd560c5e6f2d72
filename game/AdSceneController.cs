using UnityEngine;

//Ad scene between the menus and the levels, loads the scene of the requested level, the menu for any other request
public class AdSceneController : MonoBehaviour
{
    void Start()
    {
        int LevelRequested = PlayerPrefs.GetInt("LevelRequested");
        string Level = "Menu3d";
        if (LevelRequested == 1)
            Level = "Desert";
        else if (LevelRequested == 2)
            Level = "MountainTrail";
        else if (LevelRequested == 3)
            Level = "Metro";
        else if (LevelRequested == 4)
            Level = "FarmLand";
        else if (LevelRequested == 5)
            Level = "City";
        else if (LevelRequested == 6)
            Level = "Subway";
        else if (LevelRequested == 7)
            Level = "AirportRun";
        else if (LevelRequested == 8)
            Level = "KidsScene";
        else if (LevelRequested == 10)
            Level = "EnglishCountry";
        else if (LevelRequested == 12)
            Level = "IndianScene";
        else if (LevelRequested == 14)
            Level = "CustomEnvironment";
        Application.LoadLevel(Level);
    }
}
