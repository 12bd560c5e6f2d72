using UnityEngine;

// This script keeps track of backcoupling.
public class ShuntingController : MonoBehaviour
{
	// Link to every script nessisary
	public SplineWalkerDistance MyWalker;

	public TrainController MyTrainController;

	public CoupleController MyCoupleController;

	public FlexibleCarSpacer MyFlexibleCarSpacer;

	public DoubleEngineController MyDoubleEngineController;

	public GameObject[] ShuntingCars;

	public bool BackCoupledToTrain;

	public bool FrontCoupledToTrain;

	public float FrontCoupleDistance;

	private void Start()
	{
		ShuntingCars = GameObject.FindGameObjectsWithTag("ShuntingCar");
		MyDoubleEngineController = GameObject.FindGameObjectWithTag("DoubleEngine").GetComponentInChildren<DoubleEngineController>();
	}

	private void Update()
	{
		//check if backcoupled with train
		if (!BackCoupledToTrain)
		{
			Debug.Log(
				"Distance " + Vector3.Distance(MyTrainController.transform.position, MyFlexibleCarSpacer.RearCoupler.position).ToString()
				+ " Back Couple Distance: " 
				+ MyTrainController.TrainInformation.TrainInformation[MyTrainController.SelectedEngine].BackCoupleDistance );			
		}



		if (Vector3.Distance(MyTrainController.transform.position, MyFlexibleCarSpacer.RearCoupler.position) <= MyTrainController.TrainInformation.TrainInformation[MyTrainController.SelectedEngine].BackCoupleDistance
			&& MyTrainController.SplineCurvy.Spline.name == MyWalker.Spline.name)
		{
			if (MyFlexibleCarSpacer.BackCoupledTo != null)// if this cart has another cart after it, make check if theyre not coupled, otherwise they wont get uncoupled.
			{
				if (!MyFlexibleCarSpacer.BackCoupledTo.GetComponent<ShuntingController>().BackCoupledToTrain)
				{
					BackCoupledToTrain = true;// if not coupled,make it backcoupled
				}
			}
			else
			{
				BackCoupledToTrain = true;// if not coupled,make it backcoupled
			}
		}

		//Check if front coupled with train
		if (Vector3.Distance(MyTrainController.transform.position, MyFlexibleCarSpacer.FrontCoupler.position) <= MyFlexibleCarSpacer.MyWidth - 5.15f + AdjustBackCoupleDistance()
			&& MyTrainController.SplineCurvy.Spline.name == MyWalker.Spline.name)
		{

			if (MyFlexibleCarSpacer.FrontCoupledTo != null)// if this cart has another cart after it, make check if theyre not coupled, otherwise they wont get uncoupled.
			{
				if (!MyFlexibleCarSpacer.FrontCoupledTo.GetComponent<ShuntingController>().FrontCoupledToTrain)
				{
					FrontCoupledToTrain = true;
				}
			}
			else
			{
				FrontCoupledToTrain = true;
			}
		}

		MyTrainController.Shunting = false;// set shunting to false, if any car has a couple active, make it true.

		//Update coupling status of each individual wagon
		foreach (GameObject shuntingCar in ShuntingCars)
		{
			if (shuntingCar.name == gameObject.name)
			{
				continue;
			}
			ShuntingController shuntingController = shuntingCar.GetComponent<ShuntingController>();
			FlexibleCarSpacer carSpacer = shuntingCar.GetComponent<FlexibleCarSpacer>();

			//only make the train wait if there is a wagon active.
			if (shuntingController.BackCoupledToTrain || shuntingController.FrontCoupledToTrain)
			{
				MyTrainController.Shunting = true;
			}

			if (Vector3.Distance(MyFlexibleCarSpacer.RearCoupler.position, carSpacer.FrontCoupler.position) <= FrontCoupleDistance + 0.15f)
			{
				MyFlexibleCarSpacer.BackCoupledTo = carSpacer;
			}
			if (Vector3.Distance(MyFlexibleCarSpacer.FrontCoupler.position, carSpacer.RearCoupler.position) <= FrontCoupleDistance)
			{
				MyFlexibleCarSpacer.FrontCoupledTo = carSpacer;
			}
		}

		//uncouple train if backcoupled with the direction
		if (!MyCoupleController.IsCoupled && (BackCoupledToTrain && MyTrainController.SplineCurvy.Speed < 0))
		{
			BackCoupledToTrain = false;
			MyWalker.Speed = 0;
		}
		//uncouple train if fontcoupled with the direction
		if (!MyCoupleController.IsCoupled && (FrontCoupledToTrain && MyTrainController.SplineCurvy.Speed > 0))
		{
			FrontCoupledToTrain = false;
			MyWalker.Speed = 0;
		}
		//Uncouple if reverse away from the track..
		if (MyTrainController.SplineCurvy.Speed < 0 && MyWalker.Speed != 0 && MyWalker.Spline.name != "MainSpline" && MyWalker.Distance <= 150)
		{
			Debug.Log("Backwards UperTrack");
			MyTrainController.SplineCurvy.AdditionalTags = "UpperTrack";
			MyWalker.AdditionalTags = "UpperTrack";
		}


		//make shunting car pull the train
		if (BackCoupledToTrain)
		{
			MyWalker.Speed = MyTrainController.SplineCurvy.Speed;
			MyWalker.AdditionalTags = MyTrainController.SplineCurvy.AdditionalTags;

			if (MyWalker.Spline.name == MyTrainController.SplineCurvy.Spline.name)
			{
				float widthOffset = 10f - MyFlexibleCarSpacer.MyWidth;
				MyWalker.Distance = MyTrainController.SplineCurvy.Distance + (MyTrainController.TrainInformation.TrainInformation[MyTrainController.SelectedEngine].FrontCouplingDistance - 0.6f - widthOffset);
			}
		}
		//coupled in front
		else if (FrontCoupledToTrain)
		{
			MyWalker.Speed = MyTrainController.SplineCurvy.Speed;
			MyWalker.AdditionalTags = MyTrainController.SplineCurvy.AdditionalTags;

			if (MyWalker.Spline.name == MyTrainController.SplineCurvy.Spline.name)
			{
				MyWalker.Distance = MyTrainController.SplineCurvy.Distance - (MyFlexibleCarSpacer.MyWidth - 0.3f + AdjustBackCoupleDistance());
			}
		}
	}
	//Function to fix coupling position based on double engine and tender of the locomotive
	public float AdjustBackCoupleDistance()
	{
		float adjustment = 0f;
		if (MyDoubleEngineController.DoubleEngineEnabled)
		{
			CartSpacer cartSpacer = MyDoubleEngineController.DoubleEngines[MyTrainController.SelectedEngine].GetComponent<CartSpacer>();
			adjustment += cartSpacer.Distance + cartSpacer.InitDistanceOffset + 1f;
		}
		if (MyTrainController.GetTenderActive())
		{
			if (MyTrainController.SelectedEngine == 2)
			{
				adjustment += 4.2f;
			}
			else if (MyTrainController.SelectedEngine == 12)
			{
				adjustment += 5.1f;
			}
			else if (MyTrainController.SelectedEngine == 17)
			{
				adjustment += 8.2f;
			}
			else if (MyTrainController.SelectedEngine == 24)
			{
				adjustment += 9.4f;
			}
			else if (MyTrainController.SelectedEngine == 25)
			{
				adjustment += 5.1f;
			}
			else if (MyTrainController.SelectedEngine == 28)
			{
				adjustment += 9.2f;
			}
			else if (MyTrainController.SelectedEngine == 31)
			{
				adjustment += 11f;
			}
			else if (MyTrainController.SelectedEngine == 41)
			{
				adjustment += 8.2f;
			}
			else if (MyTrainController.SelectedEngine == 42)
			{
				adjustment += 9.4f;
			}
			else if (MyTrainController.SelectedEngine == 46)
			{
				adjustment += 1.1f;
			}
			else if (MyTrainController.SelectedEngine == 53)
			{
				adjustment += 7.1f;
			}
			else
			{
				adjustment += 8.8f;
			}
		}
		return adjustment;
	}
}
