/*
 * Shows the tree only from December through the third day of January, checked once at Start
 * against local system time, and hides it otherwise.
 */
using UnityEngine;

public class HolidayController : MonoBehaviour {
	public GameObject ChristmasTree;

	// Use this for initialization
	void Start () {
		ToggleChristmasTree ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void ToggleChristmasTree(){
		ChristmasTree.SetActive (false);
		if (System.DateTime.Now.Month == 12) {
				ChristmasTree.SetActive (true);
		}
		if (System.DateTime.Now.Month == 1) {
			if (System.DateTime.Now.Day < 4) {
				ChristmasTree.SetActive (true);
			}
		}
	}
}
