/*
 * Animates the firebox door and its coal particles, and counts door openings made from inside the
 * cab toward achievements.
 */
using UnityEngine;

public class LNERA4OpenFurnace : MonoBehaviour {

	public bool doorsOpen = false;
	public GameObject doorL;
	public GameObject[] psCoals;
	public float rot = 0;
	public float rotMaxDoor = 90f;
	public float rotateSpeedDoor = 60f;

	public TrainController MyTrainController;

	// Use this for initialization
	void Start () {
		MyTrainController = GameObject.FindGameObjectWithTag ("Player").GetComponent<TrainController> ();
	}

	// Update is called once per frame
	void Update () {
		// The coal particles stay on whenever the door is open by any angle.
		if (rot <= 0) {
			for(int i=0;i<psCoals.Length;i++){
				psCoals [i].gameObject.SetActive(false);
			}
		} else {
			for(int i=0;i<psCoals.Length;i++){
				psCoals [i].gameObject.SetActive(true);
			}
		}

		// The door turns rotateSpeedDoor degrees a second until rot reaches rotMaxDoor, so 90 at
		// 60 takes 1.5 seconds; the last frame can pass the limit by one frame's turn.
		if (doorsOpen && rot < rotMaxDoor) {
			doorL.transform.Rotate (Vector3.up * rotateSpeedDoor * Time.deltaTime);
			rot += rotateSpeedDoor * Time.deltaTime;
		} else if (!doorsOpen && rot > 0) {
			doorL.transform.Rotate (-Vector3.up * rotateSpeedDoor * Time.deltaTime);
			rot -= rotateSpeedDoor * Time.deltaTime;
		}
	}

	void OnMouseDown(){
		Debug.Log ("Click");
		doorsOpen = !doorsOpen;
		if (MyTrainController.InsideCab) {			
			AchievementStatus.EarnAchievements ("Fire Man");
			if (doorsOpen) {
				// Only openings are counted, so the tenth opening from the cab earns Fire Master.
				AchievementStatus.FireBoxCount++;
				if (AchievementStatus.FireBoxCount >= 10) {
					AchievementStatus.EarnAchievements ("Fire Master");
				}
			}
		}
	}
}
