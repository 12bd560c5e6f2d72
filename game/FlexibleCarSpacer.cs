/*
 * Keeps a coupled car a fixed distance from its neighbour along the spline by copying the
 * neighbour's walker speed and placing itself relative to the neighbour's distance.
 */
using VacuumShaders.TerrainToMesh;
using UnityEngine;

public class FlexibleCarSpacer : MonoBehaviour {

	public SplineWalkerDistance MyWalker;
	public TrainController MyTrainController;
	public FlexibleCarSpacer FrontCoupledTo;
	public FlexibleCarSpacer BackCoupledTo;
	public Transform RearCoupler;
	public Transform FrontCoupler;
	public float MyWidth;
	public bool FrontCoupled = false;
	public bool BackCoupled = false;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (MyWalker.Spline.name == MyTrainController.SplineCurvy.Spline.name) {
			if (BackCoupledTo != null || FrontCoupledTo != null) {
				// On the train's spline, a walker at a smaller distance than the train's follows
				// its front neighbour, and one at a larger distance follows its back neighbour;
				// equal distances leave the flags as they were.
				if (MyWalker.Distance < MyTrainController.SplineCurvy.Distance) {										
					FrontCoupled = true;
					BackCoupled = false;
				}	
				if (MyWalker.Distance > MyTrainController.SplineCurvy.Distance) {
					BackCoupled = true;
					FrontCoupled = false;
				}
			}
		}

		if (BackCoupledTo != null && BackCoupled) {
			MyWalker.Speed = BackCoupledTo.MyWalker.Speed;
			MyWalker.AdditionalTags = MyTrainController.SplineCurvy.AdditionalTags;
			if (MyWalker.Spline.name == BackCoupledTo.MyWalker.Spline.name) {
				// For example, a back neighbour at 40 with MyWidth 12 puts this car at 52, while a
				// front neighbour at 40 puts it at 28; on different splines only the speed and
				// tags are copied.
				MyWalker.Distance = BackCoupledTo.MyWalker.Distance + MyWidth;
			}
		} else if (FrontCoupledTo != null && FrontCoupled) {
			MyWalker.Speed = FrontCoupledTo.MyWalker.Speed;
			MyWalker.AdditionalTags = MyTrainController.SplineCurvy.AdditionalTags;
			if (MyWalker.Spline.name == FrontCoupledTo.MyWalker.Spline.name) {
				MyWalker.Distance = FrontCoupledTo.MyWalker.Distance - MyWidth;
			}
		}


		// While reversing within distance 100 on any spline but MainSpline, the tags are forced to
		// UpperTrack, replacing the tags copied above.
		if (MyTrainController.SplineCurvy.Speed < 0 && MyWalker.Speed != 0 && MyWalker.Spline.name != "MainSpline" && MyWalker.Distance <=100) {
			Debug.Log ("Backwards UperTrack");
			MyWalker.AdditionalTags = "UpperTrack";
		}

	}
}
