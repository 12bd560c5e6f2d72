/*
 * Moves one train car along a track built from the transforms under SplineParent, sorted by name
 * and reversed for the opposite train, by feeding those points to a SplineInterpolator it adds to
 * itself. Each frame ControlCart keeps the car inside a distance band from its Follower by nudging
 * the interpolator's SpeedCount toward the Engine's speed. On the first frame that Spawned is
 * false, the car snaps to StartPosition and starts following. Start can deactivate the car
 * instead: an opposite-train car when its preference is off, or car 6 on systems with under 513 MB
 * of memory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Array = UnityScript.Lang.Array;

// SplineController - Will trigger an object to move smoothly through all the given points.
public class NameComparer : IComparer {
/// <summary>
/// Orders transforms by their GameObject names using string comparison, so the waypoint order comes
/// from how the points are named.
/// </summary>
public virtual int Compare (object trA, object trB)
{
return (trA as Transform).gameObject.name.CompareTo((trB as Transform).gameObject.name) ; 
}

}
[AddComponentMenu("Splines/Spline Controller Cart")]
public class CartController : MonoBehaviour
{
public GameObject SplineParent;

public float Duration = 10.0f;
public bool AutoStart = true;
public bool AutoClose = true;
public bool HideOnExecute = true;
public bool Delay;
public int CarNumber;
public bool Spawned;
public Transform Follower;
public TrainController Engine;
public Transform StartPosition;
public bool IsOppositeTrain;
private float LastSample;
private SplineInterpolator mSplineInterp;
private Transform[] mTransforms;
private int StopSpeed=5;
private float minDist;
private float maxDist;



public virtual void  SetupSplineInterpolator (SplineInterpolator interp, Transform[] trans)
{
	for (int i=0;i<trans.Length;i++){
		interp.AddPoint(trans[i].position, trans[i].rotation);
	}
}



public virtual void  Start (){

	if(PlayerPrefs.GetString("OppositeTrain") != "True" && IsOppositeTrain)
	{
		gameObject.SetActive(false);
		return;
	}
	else if( SystemInfo.systemMemorySize < 513 && CarNumber == 6)
	{		
		gameObject.SetActive(false);
		return;
	}	
	// Added at runtime; its Awake puts it in the "Reset" state that AddPoint requires, so points
	// must be added before interpolation starts.
	mSplineInterp = gameObject.AddComponent(typeof(SplineInterpolator)) as SplineInterpolator;

	mTransforms = GetTransforms();
	LastSample = Time.time;
	
	// With Delay set the car does not start here; ControlCart starts it when it spawns.
	if (AutoStart && !Delay)
		FollowSpline();
		
}

// GetTransforms - Creates an array of transforms from the children
public virtual Transform[]  GetTransforms (){
	if (SplineParent != null){
		ArrayList list=new ArrayList();
		// GetComponentsInChildren includes SplineParent's own transform, which is skipped, and
		// every deeper descendant as well as the direct children.
		Component[] comps = SplineParent.GetComponentsInChildren(typeof(Transform));
		int count = 0;

		for (int i=0; i < comps.Length; i++){
			if ( (comps[i] as Transform) !=SplineParent.transform)
			{
				list.Add(comps[i] as Transform);
				count++;
			}
		}
		list.Sort(new NameComparer());//Sorts the list by name
		// Reversing makes the opposite train run the waypoints in the other direction.
		if(IsOppositeTrain)
			list.Reverse();
		Transform[] trans = new Transform[count];
		Array bltArray=new Array(list);
		// Converts the list into a built-in Transform array, replacing the array created with
		// count.
		trans=(Transform[])bltArray.ToBuiltin(typeof(Transform));

		return trans;
	}
	// Without a SplineParent there are no points, so null is returned.
	return null;
}

// FollowSpline - Starts the interpolating
public virtual void  FollowSpline (){
	if (mTransforms.Length > 0)
	{
		SetupSplineInterpolator(mSplineInterp, mTransforms);
		// This overload records the follower and car number and does not check for the "Reset"
		// state.
		mSplineInterp.StartInterpolation(true, true, Follower, CarNumber);
	}
}

// StopTrain - Toggles between stopping the train where it is and letting it run again
public virtual void  StopTrain (){
	// Interpolate does nothing while the state is "Stopped", so this pauses and resumes the car in
	// place; any state other than "Loop" becomes "Loop".
	if (mSplineInterp.mState == "Loop")
		mSplineInterp.mState = "Stopped";
	else
		mSplineInterp.mState = "Loop";
}

public virtual bool  isSpawned (){
	return Spawned;
}


public virtual void Update (){ControlCart();}

public virtual void  ControlCart (){

	if(Spawned)
	{
		// Target gap to the Follower in world units, chosen by car number. Car 1 and any unlisted
		// number use 10.6 to 11.0, widened to 14.2 to 14.9 while the engine's tender is active.
		if(CarNumber == 2)
		{
			minDist = 6.9f;
			maxDist = 7.3f;
		}
		else if(CarNumber == 3)
		{
			minDist = 6.9f;
			maxDist = 7.3f;
		}
		else if(CarNumber == 4)
		{
			minDist = 6.4f;
			maxDist = 6.8f;
		}
		else if(CarNumber == 5)
		{
			minDist = 7.6f;
			maxDist = 8.0f;
		}
		else if(CarNumber == 6)
		{
			minDist = 7.6f;
			maxDist = 8.0f;
		}
		else if(CarNumber == 7)
		{
			minDist = 10.6f;
			maxDist = 11.0f;
		}
		else 
		{
			minDist = 10.6f;
			maxDist = 11.0f;
			if(Engine.GetTenderActive())
			{
				minDist += 3.6f;
				maxDist += 3.9f;
			}
		}
		// On curves the band shrinks, by 3.6 when the engine's CarIndex is 7 and by 0.1 otherwise.
		// For car 7 with CarIndex 7 that gives 7.0 to 7.4.
		if(Engine.CarIndex == 7 && mSplineInterp.Turning)
		{
			minDist -= 3.6f;
			maxDist -= 3.6f;
		}
		else if(mSplineInterp.Turning)
		{
			minDist -= 0.1f;
			maxDist -= 0.1f;
		}

		float Distance = Vector3.Distance(transform.position, Follower.transform.position);
		// The engine's speed in units a second, as counts of 0.4 units a second.
		int EngineCount = Engine.GetSpeed() * 5 / 2;
		// Adjusts in steps of 2 per frame. For car 4 at a distance of 6.2, with SpeedCount 20 and
		// engine count 18, SpeedCount drops to 18 and then to 16, and stays there until the gap is
		// back in the band, where it is set equal to the engine speed.
		if(Distance < minDist)			
		{
			//Train is too close to engine slow down
			if(mSplineInterp.SpeedCount >= EngineCount)
				mSplineInterp.SpeedCount -= 2;
		}
		else if(Distance > maxDist)		
		{
			//Train is too far from engine speed up
			if(mSplineInterp.SpeedCount <= EngineCount)
				mSplineInterp.SpeedCount += 2;				
		}
		else
		{
			//Set speed to match engine speed
			mSplineInterp.SpeedCount = EngineCount;
		}
	}
	else
	{
		// Runs once: after the snap to StartPosition, Spawned stays true and the car follows the
		// spline from then on, started here unless Start already started it.
		transform.position = StartPosition.position;
		transform.rotation = StartPosition.rotation;
		Delay = false;
		Spawned = true;
		if (mSplineInterp.mState == "Reset")
			FollowSpline();
	}
}

/// <summary>
/// Faster and Slower pass straight to the interpolator, which caps SpeedCount.
/// </summary>
public virtual void  Faster (){
	mSplineInterp.Faster();

}

public virtual void  Slower (){
	mSplineInterp.Slower();
}
}
