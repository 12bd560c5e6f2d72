using UnityEngine;

public class RailCrossing : MonoBehaviour {

	//Gameobject Variables
	public Transform Player;
	public Transform TrainRear;
	public double Distance = 50;
	public bool State;
	public GameObject Arm;

	// Use this for initialization
	void Start () {

		//Get the player position
		Player = GameObject.FindGameObjectWithTag("Player").transform;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		//get the distance froth engine
		float EngineDistance = Vector3.Distance(Player.position, transform.position);

		//if there is a rear loco then send the distance data back
		float RearDistance;
		if (TrainRear != null) {RearDistance = Vector3.Distance(TrainRear.position, transform.position);}
		else {RearDistance = EngineDistance;}

		//if train in range then play sound and swipe arm down
		if (EngineDistance <= Distance || RearDistance <= Distance)
		{
			//only do it once
			if (!State) 
			{
				//train is in range
				State = true;

				//animation the arm
				Arm.GetComponent<Animation>().Play("RailCrossingDown");

				//then if the sound is attached to this gameobject then play
				if (GetComponent<AudioSource>() != null) {GetComponent<AudioSource>().Play();}
			}
		}

		//if train not in range then pull arm up and stop sound.
		if (EngineDistance > Distance && RearDistance > Distance && State == true) 
		{
			//Train is not in range
			State =false;

			//animate the arm
			Arm.GetComponent<Animation>().Play("RailCrossingUp");

			//then if the sund is attached to this gameobject the stop it
			if (GetComponent<AudioSource>() != null) {GetComponent<AudioSource>().Stop();}
		}
	}
}
