using UnityEngine;

public class SparksController : MonoBehaviour {

	//Public GameObject Variables
	public GUIController MyGUIController;
	public GameObject[] Sparks;

	// Use this for initialization
	void Start () 
	{
		//switch all sparks off
		foreach (GameObject Spark in Sparks) {Spark.SetActive(false);}
	}

	// Update is called once per frame
	void Update () 
	{
		//if the breaks are on
		if (MyGUIController.BreaksOn && MyGUIController.Train.GetSpeed() > 0) 
		{
			//turn the sparks on
			foreach (GameObject Spark in Sparks) {Spark.SetActive(true);}
		}
		//otherwise sparks off
		else 
		{
			foreach (GameObject Spark in Sparks) {Spark.SetActive(false);}
		}
	}
}
