/*
 * Drives one track marker: in edit mode it shows the marker and copies the marker's position onto
 * its spline control point every frame, and a press inside the allowed screen area selects it for
 * the follow camera until release.
 */
using UnityEngine;

public class MoveTrackSegment : MonoBehaviour {

	public CustomEnvironment CustomEnvironmentController ;
	public FollowCamera FollowCameraController;
	public CurvySplineSegment MySplineSegment;
	public MeshRenderer MyMeshRenderer;
	public int PreviousPrefabID = -1;

	// Use this for initialization
	void Start () {
		CustomEnvironmentController = GameObject.FindGameObjectWithTag ("CustomEnvironment").GetComponent<CustomEnvironment>();
		FollowCameraController = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<FollowCamera> ();								
	}

	// Update is called once per frame
	void Update () {				
		if (CustomEnvironmentController == null) {
			CustomEnvironmentController = GameObject.FindGameObjectWithTag ("CustomEnvironment").GetComponent<CustomEnvironment> ();
			FollowCameraController = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<FollowCamera> ();						
		}

		if (CustomEnvironmentController.EditMode) {
			MyMeshRenderer.enabled = true;
		} else {
			MyMeshRenderer.enabled = false;
			return;
		}
			
		// The marker moves the spline point, not the other way round; outside edit mode the point
		// is left where it was last put.
		MySplineSegment.transform.position = transform.position;//update
	}

	void OnMouseDown(){
		if (!CustomEnvironmentController.EditMode)
			return;

		Vector3 pos = Input.mousePosition;
		Rect CameraRect = GUIHelper.screenRect (0.1f, 0f, 0.9f, 0.85f);

		// Clicks left of CameraRect.xMin are ignored, and since the second test reduces to pos.x >
		// CameraRect.width, so are clicks right of that width.
		if (pos.x < CameraRect.xMin) {
			return;
		}
		if (Screen.width - pos.x < Screen.width - CameraRect.width) {
			return;
		}

		Debug.Log ("Move Object Track Segment");
		GetComponent<cakeslice.Outline> ().enabled = true;
		if (CustomEnvironmentController != null) {
			if (CustomEnvironmentController.CurrentItem != null && !CustomEnvironmentController.CurrentItem.GetComponent<MoveTrackSegment> ()) {
				// An object that CurrentItem held is destroyed before this marker takes its place;
				// a marker still held after a release outside the screen area stays.
				Destroy (CustomEnvironmentController.CurrentItem);
			}
			CustomEnvironmentController.CurrentItem = gameObject;
			FollowCameraController.target = transform;
			FollowCameraController.TrackModifier = true;
			// The PrefabID at press time is kept so that release can restore it; -1 means no press
			// was recorded, and then release only turns the outline off.
			PreviousPrefabID = CustomEnvironmentController.PrefabID;
		}
	}

	void OnMouseUp(){
		if (!CustomEnvironmentController.EditMode)
			return;
		
		Vector3 pos = Input.mousePosition;
		Rect CameraRect = GUIHelper.screenRect (0.1f, 0f, 0.9f, 0.85f);

		if (pos.x < CameraRect.xMin) {
			return;
		}
		if (Screen.width - pos.x < Screen.width - CameraRect.width) {
			return;
		}

		Debug.Log ("Release Object Track Segment");

		GetComponent<cakeslice.Outline> ().enabled = false;
		if (CustomEnvironmentController != null && PreviousPrefabID >= 0) {
			if (CustomEnvironmentController.CurrentItem != null) {
				CustomEnvironmentController.CurrentItem = null;
			}
			CustomEnvironmentController.PrefabID = PreviousPrefabID;
			FollowCameraController.target = null;
			FollowCameraController.TrackModifier = false;
			PreviousPrefabID = -1;
		}
	}
}
