/*
 * Each frame hides every driver model while the train reports InsideCab, and otherwise shows only
 * the model at DriverIndex.
 */
using UnityEngine;

public class DriverController : MonoBehaviour {

	public GameObject[] DriverModels;
	public int DriverIndex = 0;
	public TrainController MyTrainController ;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (MyTrainController.InsideCab) {
			HideDriver ();
		} else {
			ShowDriver ();

		}
	}

	public void ShowDriver(){
		foreach (GameObject item in DriverModels) {
			item.SetActive (false);
		}

		// DriverIndex must be a valid index into DriverModels.
		DriverModels [DriverIndex].SetActive (true);
	}

	public void HideDriver(){
		foreach (GameObject item in DriverModels) {
			item.SetActive (false);
		}
	}
}
