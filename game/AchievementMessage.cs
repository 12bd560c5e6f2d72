/*
 * Checks the shared achievement list every frame and pops up a message box for each achievement
 * not yet reported. Each one is marked reported and the list is saved, and a coroutine hides the
 * box four seconds after the latest one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class AchievementMessage : MonoBehaviour {
    public GameObject MessageBox;

    public Text AchievementTitle;
    public Text AchievementValue;
    public Text AchievementDescription;

	// Use this for initialization
	void Start () {
        MessageBox.gameObject.SetActive(false);	
	}
	
	// Update is called once per frame
	void Update () {        

        if (!AchievementStatus.Initiated)
        {
            AchievementStatus.InitiateAchievements();

        }

        if (AchievementStatus.Initiated)
        {
            foreach (var Achieve in AchievementStatus.AchievementList)
            {
                // Setting Reported and saving keeps the same achievement from being shown again on
                // later frames; if several are unreported at once, the box ends up showing the
                // last one.
                if (!Achieve.Reported)
                {


                    Debug.Log("Found Achievement to Report " + Achieve.AchievementTitle + " " + Achieve.Reported);


                    MessageBox.gameObject.SetActive(true);
                    Achieve.Reported = true;
                    AchievementTitle.text = Achieve.AchievementTitle;
                    AchievementValue.text = string.Empty + Achieve.AchievementValue;
                    AchievementDescription.text = Achieve.AchievementDescription;

                    AchievementStatus.SaveAchievements();

                    StopAllCoroutines();
                    StartCoroutine(HideAchievementMessage());
                }
            }
        }
           

    }


    IEnumerator HideAchievementMessage()
    {
        // Each report stops the earlier copy and starts its own, which deactivates the box four
        // seconds later.
        yield return new WaitForSeconds(4);
        MessageBox.gameObject.SetActive(false);
    }
}
