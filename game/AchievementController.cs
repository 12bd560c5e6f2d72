/*
 * Shows one page of achievements at a time from the shared AchievementStatus.AchievementList,
 * filling parallel arrays of title, value, description and image slots starting at DisplayIndex.
 * Start makes sure the list is initiated before the first draw. NextPage and PrevPage move
 * DisplayIndex by DisplayMax, wrap around, then redraw. The page also shows the points total and
 * can clear all achievements or return to the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AchievementController : MonoBehaviour {

    /// <summary>
    /// Parallel slot arrays: slot i of each one shows list entry DisplayIndex + i, so they are
    /// expected in the same on-screen order.
    /// </summary>
    public Text[] AchievementValues;
    public Text[] AchievementTitles;
    public Text[] AchievementDescriptions;


    public Image[] AchievementImage;

    public Text TotalAchievementPoints;

    /// <summary>
    /// List index of the first entry on the current page; DisplayMax is the step used when paging.
    /// </summary>
    public int DisplayIndex = 0;
    public int DisplayMax = 6;


	// Use this for initialization
	void Start () {

        // The list must be initiated before DisplayAchievementList reads it.
        if (!AchievementStatus.Initiated)
        {
            AchievementStatus.InitiateAchievements();
        }

        DisplayAchievementList();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DeleteAllAchievements()
    {
        AchievementStatus.DeleteAllAchievments();
    }

    public void DisplayAchievementList()
    {

        Debug.Log(AchievementStatus.AchievementList[40].AchievementTitle + " " + AchievementStatus.AchievementList[40].Earned);


        // Each of the four loops restarts from DisplayIndex and advances one entry per slot; slots
        // past the end of the list are blanked.
        int iAchievemntIndex = DisplayIndex;

            foreach (Text txAchieveTitle in AchievementTitles)
            {

                if(iAchievemntIndex < AchievementStatus.AchievementList.Count)
                {
                    txAchieveTitle.text = AchievementStatus.AchievementList[iAchievemntIndex].AchievementTitle;
                }
                else
                {
                    txAchieveTitle.text = string.Empty;
                }
                iAchievemntIndex++;
            }

        iAchievemntIndex = DisplayIndex;

        foreach (Text txAchieveValue in AchievementValues)
          {

              if(iAchievemntIndex < AchievementStatus.AchievementList.Count)
              {
                  txAchieveValue.text = AchievementStatus.AchievementList[iAchievemntIndex].AchievementValue.ToString();

              }
            else
            {
                txAchieveValue.text = string.Empty;
            }
            iAchievemntIndex++;
          }

        iAchievemntIndex = DisplayIndex;


        foreach (Text txAchieveDescription in AchievementDescriptions)
        {
            if(iAchievemntIndex < AchievementStatus.AchievementList.Count)
            {
                txAchieveDescription.text = AchievementStatus.AchievementList[iAchievemntIndex].AchievementDescription;
            }
            else
            {
                txAchieveDescription.text = string.Empty;
            }
          
            iAchievemntIndex++;
        }

        iAchievemntIndex = DisplayIndex;
        // Loop through each Image, enable those with an achievement and colour them by earned state
        foreach (Image imAchievementImage in AchievementImage)
            {
            if(iAchievemntIndex < AchievementStatus.AchievementList.Count)
            {
                imAchievementImage.enabled = true;
            }
            else
            {
                imAchievementImage.enabled = false;
            }

            // Colour is set only for slots holding an entry: yellow when earned, grey otherwise.
            if (iAchievemntIndex < AchievementStatus.AchievementList.Count)
            {
                if (AchievementStatus.AchievementList[iAchievemntIndex].Earned)
                {
                    imAchievementImage.color = Color.yellow;
                }
                else
                {
                    imAchievementImage.color = Color.grey;
                }
            }

            iAchievemntIndex++;
            }

        TotalAchievementPoints.text = string.Empty + AchievementStatus.CalculateTotalPoints();
       

    }

    public void NextPage()
    {
        DisplayIndex = DisplayIndex + DisplayMax;

        // Wraps once the start reaches the count: with 42 entries and DisplayMax 6, 36 + 6 = 42
        // goes back to 0.
        if(DisplayIndex >= AchievementStatus.AchievementList.Count)
        {
            DisplayIndex = 0;
        }

        DisplayAchievementList();
    }

    public void PrevPage()
    {

        // From the first page, jumps one page past the last page's start before the subtraction
        // below: with 45 entries and DisplayMax 6, 42 + 6 = 48, then 48 - 6 = 42.
        if (DisplayIndex == 0)
        {
            DisplayIndex = (AchievementStatus.AchievementList.Count - 1) / DisplayMax * DisplayMax + 
                DisplayMax;
        }

        DisplayIndex = DisplayIndex - DisplayMax;

        // These two checks keep the page start between 0 and the list count.
        if (DisplayIndex < 0)
        {
            DisplayIndex = 0;
        }

        if(DisplayIndex > AchievementStatus.AchievementList.Count)
        {
            DisplayIndex = 0;
        }

        DisplayAchievementList();
    }


    public void BackToMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu3d");
    }

}
