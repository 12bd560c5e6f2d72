/*
 * Deletes every child of this object each frame while the saved performance level is Very Low or
 * Low, or Medium with under 2048 MB of system memory. Otherwise the component disables itself.
 */
using UnityEngine;

public class QualityCull : MonoBehaviour {

    private string performanceLevel;
	    // Use this for initialization
	    void Start ()
        {
        if (PlayerPrefs.HasKey("PerformanceLevel"))
        {
            performanceLevel = PlayerPrefs.GetString("PerformanceLevel");

        }
    }
	
	// Update is called once per frame
	void Update ()
        {
        if (performanceLevel == "Very Low" ||performanceLevel == "Low" || (performanceLevel == "Medium" && SystemInfo.systemMemorySize < 2048))
        {
            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }
        else
        {
            // This branch is also reached when no level was ever saved.
            gameObject.GetComponent<QualityCull>().enabled = false;
        }
    }
}
