using UnityEngine;
using System.Collections;

[System.Serializable]
public class PassengerSpawn : MonoBehaviour {

	//Create the passenger models
	public GameObject PassengerPrefab;
	public GameObject Passenger2Prefab;
	public GameObject Passenger3Prefab;
	public GameObject Passenger4Prefab;
	public GameObject Passenger5Prefab;
	public GameObject Passenger6Prefab;

	//Stuff
	public int PassengerSpawned;
	public bool Spawn;
	public int minWait;
	public int maxWait;
	public int waitTime;
	public TrainController Engine;
	public bool Subway;
	public bool MountainPass;
	public bool RollingHills;
	public bool City;
	public bool Airport;
	public bool Desert;
	public bool Port;
	public bool IndianScene;
	public bool EnglishCountry;
	public bool FirstCar;
	public GameObject[] DoorBlockers;
	public Transform[] Doors;
	public CoupleController MyCoupleController;
	public  DoubleEngineController doubleEngineController;

	public void Start ()
	{
		//Find the door blockers and coupleController
		DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
		MyCoupleController = Engine.gameObject.GetComponent<CoupleController>();

		//which level are we playing
		Subway = false;
		if (Application.loadedLevelName == "Subway") {Subway = true;}
		else if (Application.loadedLevelName == "MountainTrail") {MountainPass = true;}
		else if (Application.loadedLevelName == "Metro") {Port = true;}
		else if (Application.loadedLevelName == "FarmLand") {RollingHills = true;}
		else if (Application.loadedLevelName == "EnglishCountry") {EnglishCountry = true;}
		else if (Application.loadedLevelName == "City") {City = true;}
		else if (Application.loadedLevelName == "AirportRun") {Airport = true;}
		else if (Application.loadedLevelName == "Desert") {Desert = true;}
		else if (Application.loadedLevelName == "IndianScene") {IndianScene = true;}
		PassengerSpawned = 0;
		NewWaitTime ();

		//Set the passenger spawning
		SetSpawn ();
	}

	public void Update()
	{
		//If the train engine is not attached then update
		if (MyCoupleController == null) {MyCoupleController = Engine.gameObject.GetComponent<CoupleController>();}
		else if (!MyCoupleController.IsCoupled || MyCoupleController.IsBackCoupled) 
		{
			HideDoorBlockers();
			return;
		}

		//If double engine is active no passengers
		if (doubleEngineController.DoubleEngineEnabled && FirstCar) {
			HideDoorBlockers();
			return;
		}

		//if the tender is active no passengers
		if (Engine.GetTenderActive () && FirstCar) 
		{
			HideDoorBlockers();
			return;
		}

		//if the doors are open then show blockers otherwise hide them
		if (Engine.DoorOpen) {ShowDoorBlockers ();}
		else {HideDoorBlockers();return;}

		//if passenger spawning and  train is stopped
		if (Spawn && Engine.SpawnPassenger()) 
		{
			SpawnPassenger();
		}
	}

	public void HideDoorBlockers ()
	{		
		DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
		foreach (GameObject blocker in DoorBlockers) {
			blocker.GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform door in Doors) {door.gameObject.SetActive (true);}
	}

	public void ShowDoorBlockers ()
	{
		DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
		foreach (GameObject blocker in DoorBlockers) {
			blocker.GetComponent<Renderer>().enabled = true;		
		}
		foreach (Transform door in Doors) {door.gameObject.SetActive (false);}
	}

	public void SpawnPassenger ()
	{
		//Get the position of the spawn
		Vector3 MyPos = this.transform.position;

		//Modify the height depending on level
		if (Subway) {MyPos.y -= 0.64f;}
		else if(Engine.Subway){MyPos.y -= 0.54f;}
		else if (MountainPass){MyPos.y -= 1.0f;}
		else if (City){MyPos.y -= 1.3f;}
		else if (Airport){MyPos.y -= 1.0f;}
		else if (RollingHills) {MyPos.y -= 0.8f;}
		else if (EnglishCountry) {MyPos.y -= 0.5f;}
		else if (Desert) {MyPos.y -= 1.3f;}
		else if (Port) {MyPos.y -= 1.0f;}
		else if (IndianScene) {MyPos.y -= 0.9f;}

		//Randomly select the passenger model
		int passengerModel = Random.Range (1,7);
		GameObject Passenger;
		if (passengerModel == 1) {Passenger = Instantiate (PassengerPrefab,MyPos, this.transform.rotation);}
		else if (passengerModel == 2) {Passenger = Instantiate (Passenger2Prefab,MyPos,this.transform.rotation);}
		else if (passengerModel == 3) {Passenger = Instantiate (Passenger3Prefab,MyPos, this.transform.rotation);}
		else if (passengerModel == 4) {Passenger = Instantiate (Passenger4Prefab,MyPos, this.transform.rotation);}
		else if (passengerModel == 5) {Passenger = Instantiate (Passenger5Prefab,MyPos, this.transform.rotation);}
		else {Passenger = Instantiate (Passenger6Prefab,MyPos, this.transform.rotation);}

		//Re-scale the model for this engine
		if (Engine.SelectedEngine == 47) {Passenger.transform.localScale= new Vector3 (0.66f,0.66f,0.66f);}

		//keep track of how many passengers have been spawned and update game controller
		PassengerSpawned ++;

		//if we have reached the required number of passengers then add a bonus point
		if (PassengerSpawned > 10 && !TrainController.GotPassengerScore)
		{
			TrainController.Score ++;
			TrainController.GotPassengerScore = true;
		}

		//set the yext waittime
		NewWaitTime ();
		Spawn = false;

		//spawn a new model
		SetSpawn ();
	}

	//wait mehtod coroutine
	public IEnumerator WaitMethod()
	{
		//wait for random time 
		yield return new WaitForSeconds(waitTime);
		Spawn = true;
	}

	//Method to set the passenger spawn wait method
	public void SetSpawn ()
	{
		StartCoroutine(WaitMethod ());
	}

	//get a new waittime
	public void NewWaitTime ()
	{
		waitTime = Random.Range(minWait, maxWait);
	}
}
