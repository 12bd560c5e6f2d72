using UnityEngine;

//This script is a helper script working close to the CrashHandler script to detect if objects are close
public class StopperController : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
		ShuntingCars = GameObject.FindGameObjectsWithTag("ShuntingCar");
	}

	// Update is called once per frame
	private void Update()
	{
		if (Vector3.Distance(MyTrainController.transform.position, transform.position) < MyTrainController.TrainInformation.TrainInformation[MyTrainController.SelectedEngine].FrontCouplingDistance - 5f && !MyCrashHandler.Crashed)
		{
			MyCrashHandler.TrackEndCrash = true;
			MyCrashHandler.GoBackAfterCrash = true;
			MyCrashHandler.DoCrash(false);
		}
		foreach (GameObject shuntingCar in ShuntingCars)
		{
			if (Vector3.Distance(shuntingCar.transform.position, transform.position) < 5f && !MyCrashHandler.Crashed)
			{
				MyCrashHandler.TrackEndCrash = true;
				MyCrashHandler.GoBackAfterCrash = true;
				MyCrashHandler.DoCrash(false);
			}
		}
		if (MySplinePoint != null)
		{
			transform.position = MySplinePoint.position;
		}
	}

	// Link to the TrainController
	public TrainController MyTrainController;

	// Link to the CrashHandler
	public CrashHandler MyCrashHandler;

	// Collection of shunting cars to compare with, this helps with engines bumping into backcoupling groups that can create errors.
	public GameObject[] ShuntingCars;

	public Transform MySplinePoint;
}
