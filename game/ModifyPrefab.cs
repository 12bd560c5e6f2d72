using UnityEngine;
using cakeslice;

public class ModifyPrefab : MonoBehaviour {

	public CustomEnvironment CustomEnvironmentController;
	public FollowCamera FollowCameraController;
	public int PrefabID;
	public int PreviousPrefabID = -1;

	// Use this for initialization
	void Start () {
		CustomEnvironmentController = GameObject.FindGameObjectWithTag ("CustomEnvironment").GetComponent<CustomEnvironment> ();
		FollowCameraController = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<FollowCamera> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (CustomEnvironmentController == null) {
			CustomEnvironmentController = GameObject.FindGameObjectWithTag ("CustomEnvironment").GetComponent<CustomEnvironment> ();
			FollowCameraController = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<FollowCamera> ();
		}
		if (CustomEnvironmentController.PrefabID != PrefabID) {
			GetComponent<Outline> ().enabled = false;
			PreviousPrefabID = -1;
		}
	}

	void OnMouseDown() {
		Vector3 TouchPos = Input.mousePosition;
		Rect screenOutline = GUIHelper.screenRect(0.1f, 0, 0.9f, 0.85f);
		float screenWidth = screenOutline.width;

		//Outside screen area fix
		if (TouchPos.x < screenOutline.xMin) {
			return;
		}
		//Top screen button press fix
		if((Screen.width - TouchPos.x) < ((Screen.width) -(screenWidth))) {
			return;
		}
		Debug.Log ("Move Object");
		//Prepare this object to be moved
		GetComponent<Outline> ().enabled = true;
		//Destroy current holded object

		if (CustomEnvironmentController != null) {
			// Still held after a release outside the screen area, this object or a marker stays.
			if(CustomEnvironmentController.CurrentItem != null && CustomEnvironmentController.CurrentItem != gameObject && !CustomEnvironmentController.CurrentItem.GetComponent<MoveTrackSegment>())
				Destroy(CustomEnvironmentController.CurrentItem);
			CustomEnvironmentController.CurrentItem = this.gameObject;
			FollowCameraController.target = this.transform;
			PreviousPrefabID = CustomEnvironmentController.PrefabID;
			CustomEnvironmentController.PrefabID = PrefabID;

		}

	}

	void OnMouseUp() {
		Vector3 TouchPos = Input.mousePosition;
		Rect screenOutline = GUIHelper.screenRect(0.1f, 0, 0.9f, 0.85f);
		float screenWidth = screenOutline.width;

		//Outside screen area fix
		if (TouchPos.x < screenOutline.xMin) {
			return;
		}
		//Top screen button press fix
		if((Screen.width - TouchPos.x) < ((Screen.width) -(screenWidth))) {
			return;
		}
		Debug.Log ("Release Object");
		GetComponent<Outline> ().enabled = false;
		if (CustomEnvironmentController != null && PreviousPrefabID >= 0) {
			if (CustomEnvironmentController.CurrentItem != null) 
				CustomEnvironmentController.CurrentItem = null;
			CustomEnvironmentController.PrefabID = PreviousPrefabID;
			FollowCameraController.target = null;
			PreviousPrefabID = -1;

		}
	}
}
