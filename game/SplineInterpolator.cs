/*
 * Moves its object node by node along a stored list of points, forward when SpeedCount is positive
 * and backward otherwise, turning toward the path at a rate tied to speed. Points may only be
 * added while mState is "Reset", which Awake sets. StartInterpolation then switches the state to
 * "Loop", and Update moves the object each frame unless the state is "Reset" or "Stopped". Callers
 * steer it by writing SpeedCount, directly or through Faster and Slower, and read Turning to know
 * whether the object is mid-curve.
 */
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// One waypoint: a position and the rotation to face there. The second constructor copies another
/// node.
/// </summary>
[System.Serializable]
public class SplineNode{
	public Vector3 Point ;
	public Quaternion Rot ;
	public SplineNode(Vector3 p, Quaternion q){
		Point = p;
		Rot = q;
	}
	public SplineNode(SplineNode o){
		Point = o.Point;
		Rot = o.Rot;
	}
}

[System.Serializable]
public class SplineInterpolator : MonoBehaviour {
public Array mNodes ;
public string mState= string.Empty;
public bool Turning;
private bool slower;
private bool faster;
/// <summary>
/// Signed speed step. Movement is 0.4 units per second per step, so the default of 17 gives 6.8.
/// </summary>
public int SpeedCount=17;
private bool Cart;
private Transform Follower;
private int CarNumber;
private bool SpeedAdjustment;
/// <summary>
/// Index of the node the object last reached; forward motion heads for the node after it.
/// </summary>
private int mCurrentIdx=1;
private bool Subway;
private bool Tender;
private float TurnRate;
private float TurnAngle;
private float dist;
private Quaternion rotation;
private Quaternion slowerRotation;
public float Speed;
     
public virtual void  Start (){
	if(Application.loadedLevelName == "Subway")
		Subway = true;
	else 
		Subway = false;
	// Start runs after Awake, so outside the subway the object begins by heading for node 8.
	if(!Subway)
		mCurrentIdx = 7;
}

public virtual void  SetSubway ( bool subway ){
	Subway = subway;

}

public virtual void  SetTender ( bool tender ){
	Tender = tender;

}

public virtual void  Awake (){
	mNodes =new Array();
	mState = "Reset";
	mCurrentIdx = 1;
}

public virtual void  StartInterpolation ( bool bRotations , bool cart , Transform follower , int carNumber  ){
	Cart = cart;
	Follower = follower;
	CarNumber = carNumber;
	mState = "Loop";
}
public virtual void  StartInterpolation ( bool bRotations , bool cart  ){
	Cart = cart;
	// Throws unless points were added after a fresh reset.
	if (mState != "Reset")
		throw new System.Exception("First reset, add points and then call here");
	
	mState = "Loop";
	
}

public virtual void  AddPoint ( Vector3 pos , object quat  ){
	if (mState != "Reset")
		throw new System.Exception("Cannot add points after start");

	mNodes.push(new SplineNode(pos, (Quaternion)quat));
}

public virtual void  Faster (){
	// The cap is checked before changing, so SpeedCount can reach 36 and -36.
	if (SpeedCount > 35)
		return;
	SpeedCount += 1;
}

public virtual void  Slower (){
	if(SpeedCount < -35)
		return;
	SpeedCount -= 1;
}

public virtual void Update (){Interpolate();}

public virtual void  Interpolate (){
	if (mState == "Reset" || mState == "Stopped")
		return;
	// Turn rate in degrees per second: 0.4 times SpeedCount in the subway and 0.9 times elsewhere,
	// 40 times for the first nodes outside the subway, and 2 times when reversing, which gives a
	// negative value that the reverse branch negates.
	if(Subway)
		if(Cart)
			TurnRate = SpeedCount * 0.4f;
		else
			TurnRate = SpeedCount * 0.4f;
	else
		TurnRate = SpeedCount * 0.9f;
	
	if(mCurrentIdx < 8 && !Subway)
		TurnRate = SpeedCount * 40;
	if(SpeedCount < 0){TurnRate = SpeedCount * 2;}
	
	if(SpeedCount > 0)
	{
		// Wraps before and after advancing so the target index never runs past the end; after the
		// last node the object heads for node 1.
		if(mCurrentIdx == mNodes.length - 1)
			mCurrentIdx = 0;
		Speed = SpeedCount * 0.4f;
		transform.position = Vector3.MoveTowards(transform.position, (mNodes[mCurrentIdx + 1] as SplineNode).Point , Time.deltaTime * Speed);
		
		dist = Vector3.Distance(transform.position, (mNodes[mCurrentIdx + 1] as SplineNode).Point);
		// A node counts as reached within 0.1 units, so a frame's step never has to land exactly
		// on it.
		if(transform.position == (mNodes[mCurrentIdx + 1] as SplineNode).Point){
			mCurrentIdx += 1;
		}
		else if (dist < 0.1f){
			mCurrentIdx += 1;
		}
		
		if (mCurrentIdx == mNodes.length - 1){
			mCurrentIdx = 0;
		}
		
		try {
			// Faces the next node, but RotateTowards limits each change to TurnRate times the
			// frame time in degrees.
			rotation = Quaternion.LookRotation((mNodes[mCurrentIdx + 1] as SplineNode).Point - transform.position);
			slowerRotation = Quaternion.RotateTowards(transform.rotation, rotation, TurnRate * Time.deltaTime);
			
		} catch (UnityException) {
		}
		
		// Turning is cleared when the current rotation is within about a degree of the current
		// node's rotation, or of that rotation turned by 90 or 180 degrees. CartController narrows
		// its gap while Turning is true.
		TurnAngle = Quaternion.Angle(transform.rotation, (mNodes[mCurrentIdx] as SplineNode).Rot);
		Turning = true;
		if(TurnAngle >=179 && TurnAngle <= 181){
			Turning = false;
		}
		else if (TurnAngle >= 89 && TurnAngle <= 91)
			Turning = false;
		else if (TurnAngle >= 0 && TurnAngle <= 1)
			Turning = false;
		else if (TurnAngle >= 269 && TurnAngle <= 271)
			Turning = false;
		else if(TurnAngle >= 359 && TurnAngle <= 360)
			Turning = false;
		
	}
	else
	{
		// When reversing, SpeedCount is negative so Speed comes out positive; at zero the object
		// stays put. The object heads back to the current node and wraps from 0 to the last node.
		Speed = SpeedCount * -0.4f;
		if (mCurrentIdx == 0)
			mCurrentIdx = mNodes.length - 1;
		
		transform.position = Vector3.MoveTowards(transform.position, (mNodes[mCurrentIdx] as SplineNode).Point , Time.deltaTime * Speed);	
		dist = Vector3.Distance(transform.position, (mNodes[mCurrentIdx] as SplineNode).Point);
		if(transform.position == (mNodes[mCurrentIdx] as SplineNode).Point)
			mCurrentIdx -= 1;
		else if (dist < 0.1f)
			mCurrentIdx -= 1;
		
		// Turns toward the node's stored rotation rather than the direction of travel; negating
		// the negative TurnRate gives a positive step.
		slowerRotation = Quaternion.RotateTowards(transform.rotation, (mNodes[mCurrentIdx] as SplineNode).Rot, -TurnRate * Time.deltaTime);
		
	}
	// A NaN rotation is skipped so it never reaches the transform.
	if(!float.IsNaN(slowerRotation.x))
		transform.rotation =slowerRotation;
}
}
