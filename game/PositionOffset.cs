/*
 * Only stores a height offset and a Z-rotation flag; Start and Update do nothing.
 */
using UnityEngine;

public class PositionOffset : MonoBehaviour {
	public float HeightOffset;
	public bool RotateOnZ;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
