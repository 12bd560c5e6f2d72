/*
 * Runs an in-scene editor for one premade train track: the player picks a prefab, drags a held
 * copy over the ground with the mouse and releases it to place it. Each placement is recorded in
 * three parallel lists (position, prefab index, rotation flag) and in a ten-slot undo buffer.
 * SaveEnvironment writes those lists to PlayerPrefs under keys ending in the track index, and
 * LoadEnvironment rebuilds objects from the same keys. Start picks the track, enters edit mode and
 * loads. After that, the edit/play toggle sets LoadRequested, and Update shows the loading overlay
 * on one frame and does the save or the switch on a later one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using cakeslice;

public class CustomEnvironment: MonoBehaviour {
	public GameObject[] EnvironmentItems;
	public GameObject CurrentItem;
	public int PrefabID;
	public Sprite[] PrefabPreview;
	public Image CurrentPrefabPreview;

	public Material GroundMaterial;
	public Texture[] GroundTextures;
	/// <summary>
	/// Index into GroundTextures. ChangeTerrain wraps it back to 0 after the last entry, and
	/// SaveEnvironment stores it per track as TerrainID.
	/// </summary>
	private int groundTextureIndex;
	public GameObject[] CanvasItemsPlay;
	public GameObject[] CanvasItemsEdit;
	public Transform StartingPrefabPos;

	public GameObject CustomEnvironmentObject;
	public Transform EnvironmentParentObject;
	/// <summary>
	/// Parallel lists: entry i of the position, rotate and index lists all describe the same placed
	/// object, so every add or remove touches all three together.
	/// </summary>
	public List<Vector3> PlacedObjectsPosition;
	public List<bool> PlacedObjectsRotate;
	public List<int> PlacedObjectsIndex;
	/// <summary>
	/// Holds up to the ten most recent placements. StackIndex points at the newest slot and is -1
	/// when nothing can be undone. The code writes slots 0 to 9, so the array needs at least ten
	/// entries.
	/// </summary>
	public GameObject[] UndoStack;
	public int StackIndex = -1;
	/// <summary>
	/// Latest raycast point under the mouse. Update copies it onto the held item, with per-prefab
	/// height offsets.
	/// </summary>
	private Vector3 Target;

	public bool EditMode = false;

	public FollowCamera followCamera;
	public DistanceCull[] PrefabsDistanceScripts;
	public Text ObjectCounter;
	public Button RotateButton;
	private bool RotationOn;
	public TrainController MyTrain;
	public GameObject DeleteQuestion;

	public CurvySpline[] MainSplines; 
	public CurvySpline[] OppositeSplines;
	public GameObject[] PremadeTracks;
	public SplineWalkerDistance[] SplineWalkers;
	public SplineWalkerDistance[] OppositeSplineWalkers;
	public int TrackIndex = 0;
	public Transform startingPosition;
	public SceneManager scenemanager;
	public Button EditButton;
	public GameObject Loading;
	public bool LoadRequested;
	public GUIController myGUIController;

	void Start() {
		Target = Vector3.zero;

		CustomEnvironmentObject.SetActive (true);
		groundTextureIndex = 0;
		RotationOn = false;

		// The track must be chosen before LoadEnvironment runs, because every saved key carries
		// TrackIndex as its suffix.
		if (PlayerPrefs.HasKey ("TrackRequested")) {
			TrackIndex = PlayerPrefs.GetInt ("TrackRequested");
			ChangeTrack ();
		}

		if (PlayerPrefs.GetInt ("NewInterface") == 1) {
			EditButton.transform.position = new Vector3(EditButton.transform.position.x, EditButton.transform.position.y + 30, EditButton.transform.position.z);
		}

		HideDeleteQuestion ();
		// Edit mode is entered before loading, so restored objects appear with distance culling
		// off.
		SwitchToEdit ();
		LoadEnvironment ();
	}

	public void ToggleEditPlayMode() {
		// Only sets the flag; Update performs the switch across two frames.
		LoadRequested = true;

	}

	public void ChangeSplineWalkers() {
		foreach (SplineWalkerDistance SplineWalkerItem in SplineWalkers) {
			SplineWalkerItem.Spline = MainSplines [TrackIndex];
		}

		foreach (SplineWalkerDistance OppositeSplineWalkerItem in OppositeSplineWalkers) {
			OppositeSplineWalkerItem.Spline = OppositeSplines [TrackIndex];
		}
	}

	/// <summary>
	/// Deactivates every premade track except the one at TrackIndex, which is left as it is. It
	/// then points the walkers at the matching splines, so TrackIndex must also be valid for
	/// MainSplines and OppositeSplines.
	/// </summary>
	public void ChangeTrack() {
		for (int i = 0; i < PremadeTracks.Length; i++) {
			if (i != TrackIndex) {
				PremadeTracks [i].SetActive (false);
			}
		}
		ChangeSplineWalkers ();
	}

	private void NewCurrentItem() {
		// Spawns a held copy of the selected prefab at StartingPrefabPos under
		// EnvironmentParentObject, and the camera follows it.
		CurrentItem = Instantiate (EnvironmentItems [PrefabID], StartingPrefabPos.position, EnvironmentItems [PrefabID].gameObject.transform.rotation, EnvironmentParentObject);
		followCamera.target = CurrentItem.transform;

		// With rotation on, prefabs 0, 9, 34, 47, 48, 49 and 59 turn 90 degrees about local z and
		// all others about y. LoadEnvironment repeats the same choice, so a reloaded item matches
		// how it was placed.
		if (RotationOn) {
			if (PrefabID == 0) {
				CurrentItem.transform.Rotate (0, 0, 90);
			} else if (PrefabID == 9) {
				CurrentItem.transform.Rotate (0, 0, 90);
			} else if (PrefabID == 34) {
				CurrentItem.transform.Rotate (0, 0, 90);
			} else if (PrefabID == 47) {
				CurrentItem.transform.Rotate (0, 0, 90);
			} else if (PrefabID == 48) {
				CurrentItem.transform.Rotate (0, 0, 90);
			} else if (PrefabID == 49) {
				CurrentItem.transform.Rotate (0, 0, 90);
			} else if (PrefabID == 59) {
				CurrentItem.transform.Rotate (0, 0, 90);
			} else {
				CurrentItem.transform.Rotate (0, 90, 0);
			}
			RotateButton.transform.localScale = new Vector3(-1, 1, 1);


		}
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			BackToMenu ();	
		}

		// The overlay is activated on one frame, and the save or switch runs on a later Update
		// once the overlay is active. The frame that activates the overlay does no switching.
		if(LoadRequested && (Loading.activeInHierarchy == false)) {
			Loading.SetActive (true);
		}
		else if(LoadRequested && (Loading.activeInHierarchy == true)) {
			// In edit mode the request saves and then enters play mode; in play mode it returns to
			// edit.
			if (EditMode == true) {
				SaveEnvironment ();
			} else {
				SwitchToEdit();
			}

			LoadRequested = false;
		}

		// Everything below handles editing input and is skipped in play mode and while the
		// clear-all question is open.
		if (EditMode == false) {
			return;
		}
		if (DeleteQuestion.activeInHierarchy == true) {
			return;
		}

		CurrentPrefabPreview.sprite = PrefabPreview [PrefabID];
		Rect screenOutline = GUIHelper.screenRect(0.1f, 0, 0.9f, 0.85f);
		Vector3 MousePos = Input.mousePosition;
		float screenWidth = screenOutline.width;

		if (MousePos.x < screenOutline.xMin) {
			return;
		}
		//Create New Item
		if (Input.GetButtonDown ("MouseClick")) {
			// A press spawns an item only when none is held, so an item picked up through its own
			// ModifyPrefab click stays the held one.
			if (CurrentItem == null) {
				NewCurrentItem ();

			}
		}

		//Top screen button press Fix
		if ((Screen.width - MousePos.x) < ((Screen.width) - (screenWidth))) {
			// This test reduces to MousePos.x > screenWidth. With screenWidth 900 on a 1000-wide
			// screen, x = 950 gives 50 < 100 and input stops here.
			return;
		}
		//Move Item
		if(CurrentItem != null) {

			RaycastHit hit = new RaycastHit ();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Rays reach 1200 units. When nothing is hit, the item keeps its last position and a
			// release in that frame is not registered.
			if (Physics.Raycast (ray, out hit, 1200.0f)) {
				// A ground hit keeps its height unless the held item is itself tagged Ground, in
				// which case y is pinned to 0. Hits on anything else are also flattened to y = 0.
				if (hit.transform.gameObject.tag == "Ground") {
					if (CurrentItem.tag != "Ground") {
						Target = new Vector3(hit.point.x, hit.point.y, hit.point.z);
					}else {
						Target = new Vector3(hit.point.x, 0.0f, hit.point.z);
					}
				} else {
					Target = new Vector3(hit.point.x, 0.0f, hit.point.z);
				}

				if (Input.GetButtonUp ("MouseClick")) {
					//Top screen button press Fix
					if ((Screen.width - MousePos.x) < ((Screen.width) - (screenWidth))) {
						return;
					}
					if (MousePos.x < screenOutline.xMin) {
						return;
					}

					// Placing hands the item to its ModifyPrefab script so it can be picked up
					// again later, and stops the camera from following it.
					CurrentItem.GetComponent<cakeslice.Outline> ().RemoveOutline ();
					CurrentItem.GetComponent<cakeslice.Outline> ().enabled = false;
					CurrentItem.GetComponent<ModifyPrefab> ().enabled = true;
					followCamera.target = null;
					StackIndex += 1;
					//if we are at our stack limit of 10, then need to shift stack down
					if (StackIndex > 9) {
						UndoStack [0] = UndoStack [1];
						UndoStack [1] = UndoStack [2];
						UndoStack [2] = UndoStack [3];
						UndoStack [3] = UndoStack [4];
						UndoStack [4] = UndoStack [5];
						UndoStack [5] = UndoStack [6];
						UndoStack [6] = UndoStack [7];
						UndoStack [7] = UndoStack [8];
						UndoStack [8] = UndoStack [9];
						StackIndex = 9;
					}
					//add item to undo stack for easy deletion
					UndoStack [StackIndex] = CurrentItem;
					// The position is recorded as set by earlier frames' moves, so it includes the
					// per-prefab height offset.
					PlacedObjectsPosition.Add (CurrentItem.transform.position);
					PlacedObjectsIndex.Add (PrefabID);
					PlacedObjectsRotate.Add (RotationOn);

					UpdateScreenCounter ();
					CurrentItem = null;
				} else {
					// Correct positions on the floor for different prefabs
					if (PrefabID == 9) {
						// Prefab 9 ignores the hit height and sits at a fixed y of -18.85. The
						// listed others add a fixed lift to the hit height.
						CurrentItem.transform.position = new Vector3 (Target.x, -18.85f, Target.z);
					} else if (PrefabID == 38) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 0.2f, Target.z);
					} else if (PrefabID == 39) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 0.2f, Target.z);
					} else if (PrefabID == 42) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 10.0f, Target.z);
					} else if (PrefabID == 43) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 5.5f, Target.z);
					} else if (PrefabID == 57) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 0.1f, Target.z);
					} else if (PrefabID == 58) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 0.1f, Target.z);
					} else if (PrefabID == 59) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 1.1f, Target.z);
					} else if (PrefabID == 60) {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y + 0.2f, Target.z);
					} else {
						CurrentItem.transform.position = new Vector3 (Target.x, Target.y, Target.z);
					}
				}

			}


		}

	}

	//Show next Asset in the list
	public void NextPrefab() {
		// Wraps past the last prefab to 0. Any held, unplaced copy is destroyed so the next click
		// spawns the new selection, and the choice is stored per track.
		PrefabID += 1;
		if (PrefabID > EnvironmentItems.Length - 1) {
			PrefabID = 0;
		}
		if (CurrentItem != null) {
			Destroy (CurrentItem);
		}

		CurrentItem = null;
		PlayerPrefs.SetInt ("ItemIndex-"+TrackIndex, PrefabID);
	}

	//Show previous Asset in the list
	public void PrevPrefab() {
		// Below 0 it wraps to the last prefab, with the same cleanup and per-track save as
		// NextPrefab.
		PrefabID -= 1;
		if (PrefabID < 0) {
			PrefabID = EnvironmentItems.Length - 1;
		}
		if (CurrentItem != null) {
			Destroy (CurrentItem);
		}
		CurrentItem = null;
		PlayerPrefs.SetInt ("ItemIndex-"+TrackIndex, PrefabID);

	}

	//Switch to edit
	public void SwitchToEdit() {
		EditMode = true;
		// Audio stays paused while editing; SwitchToPlay and BackToMenu resume it.
		AudioListener.pause = true;

		myGUIController.ResetCamera ();

		foreach (GameObject CanvasItem in CanvasItemsPlay) {
			CanvasItem.SetActive (false);
		}
		foreach (GameObject CanvasItem in CanvasItemsEdit) {
			CanvasItem.SetActive (true);
		}
		// Culling scripts are disabled and their direct children forced active, so all of them
		// show while editing. SwitchToPlay re-enables only the scripts.
		foreach (DistanceCull DistanceCullScript in PrefabsDistanceScripts) {
			DistanceCullScript.enabled = false;
			foreach (Transform item in DistanceCullScript.gameObject.transform) {
				item.gameObject.SetActive (true);
			}
		}

		GroundMaterial.SetTexture ("_MainTex", GroundTextures [groundTextureIndex]);

		// Quality level 0 is set without applying expensive changes. SwitchToPlay restores quality
		// through scenemanager.
		QualitySettings.SetQualityLevel (0, false);

		// Hiding the overlay ends the load cycle that Update started.
		Loading.SetActive (false);
	}

	//Switch to play
	public void SwitchToPlay() {

		AudioListener.pause = false;

		// An unplaced held item is discarded, not carried into play.
		if (CurrentItem != null) {
			Destroy (CurrentItem);
		}
		CurrentItem = null;
		foreach (DistanceCull DistanceCullScript in PrefabsDistanceScripts) {
			DistanceCullScript.enabled = true;
		}
		foreach (GameObject CanvasItem in CanvasItemsPlay) {
			CanvasItem.SetActive (true);
		}
		foreach (GameObject CanvasItem in CanvasItemsEdit) {
			CanvasItem.SetActive (false);
		}

		scenemanager.UpdateQualitySettings ();


		myGUIController.ResetCamera ();

		EditMode = false;

		Loading.SetActive (false);
	}

	//Save Environment Prefabs
	public void SaveEnvironment() {
		// Old keys are deleted first, for every index below the previously saved count, so a
		// shorter list leaves no stale entries.
		for (int i = 0; i < PlayerPrefs.GetInt ("PlacedObjectsCount-"+TrackIndex); i++) {
			if (PlayerPrefs.HasKey ("PlacedObjectsPosition"+i+"-"+TrackIndex)) {
				PlayerPrefs.DeleteKey ("PlacedObjectsPosition"+i+"-"+TrackIndex);
			}
			if (PlayerPrefs.HasKey ("PlacedObjectsIndex"+i+"-"+TrackIndex)) {
				PlayerPrefs.DeleteKey ("PlacedObjectsIndex"+i+"-"+TrackIndex);
			}
			if (PlayerPrefs.HasKey ("PlacedObjectsRotate"+i+"-"+TrackIndex)) {
				PlayerPrefs.DeleteKey ("PlacedObjectsRotate"+i+"-"+TrackIndex);
			}
		}
		// x advances for every entry, saved or not, so key numbers match list indices. Entries
		// exactly at startingPosition are skipped. Example: with three items and the second at the
		// start, keys 0 and 2 are written and the count is 3, and LoadEnvironment's HasKey checks
		// skip index 1.
		int x = 0;
		foreach (Vector3 Position in PlacedObjectsPosition) {
			if (Position != startingPosition.position) {
				PlayerPrefsX.SetVector3 ("PlacedObjectsPosition" + x+"-"+TrackIndex, Position);
				PlayerPrefs.SetInt ("PlacedObjectsIndex" + x+"-"+TrackIndex, PlacedObjectsIndex[x]);
				PlayerPrefsX.SetBool ("PlacedObjectsRotate" + x+"-"+TrackIndex, PlacedObjectsRotate[x]);
			}
			x += 1;
		}

		PlayerPrefs.SetInt ("PlacedObjectsCount-"+TrackIndex, x);

		PlayerPrefs.SetInt ("TerrainID-"+TrackIndex, groundTextureIndex);
		// Station triggers are found again after the layout is saved and before play starts.
		MyTrain.FindStationTriggers ();
		SwitchToPlay ();
	}

	//Update Prefab Counter for screen
	private void UpdateScreenCounter() {
		// Shows the placed count against 100 and changes the text colour once it goes above 100.
		// The count itself is not capped.
		ObjectCounter.text = PlacedObjectsPosition.Count + "/100";
		if (PlacedObjectsPosition.Count > 100) {
			ObjectCounter.color = new Color (255, 0, 0);
		} else {
			ObjectCounter.color = new Color (255, 255, 255);
		}

	}

	//Load Stored Environment
	public void LoadEnvironment() {
		if (PlayerPrefs.HasKey ("TerrainID-"+TrackIndex)) {
			groundTextureIndex = PlayerPrefs.GetInt ("TerrainID-"+TrackIndex);
			// The stored TerrainID must be a valid index into GroundTextures.
			GroundMaterial.SetTexture ("_MainTex", GroundTextures [groundTextureIndex]);
		}

		bool rotated = false;
		if (PlayerPrefs.HasKey ("PlacedObjectsCount-"+TrackIndex)) {
			int Count = PlayerPrefs.GetInt ("PlacedObjectsCount-"+TrackIndex);
			for (int i = 0; i < Count; i++) {
				// An item is restored only when both its index and position keys exist and its
				// prefab index fits EnvironmentItems; otherwise it is skipped silently. A missing
				// rotate key counts as unrotated.
				if (PlayerPrefs.HasKey ("PlacedObjectsIndex" + i+"-"+TrackIndex)) {
					//instantiate prefab
					int PrefabIndex = PlayerPrefs.GetInt ("PlacedObjectsIndex" + i+"-"+TrackIndex);
					//get position
					if (PlayerPrefs.HasKey ("PlacedObjectsPosition" + i+"-"+TrackIndex)) {
						Vector3 SetPosition = PlayerPrefsX.GetVector3 ("PlacedObjectsPosition" + i+"-"+TrackIndex);

						if (PlayerPrefs.HasKey ("PlacedObjectsRotate" + i+"-"+TrackIndex)) {
							rotated = PlayerPrefsX.GetBool ("PlacedObjectsRotate" + i+"-"+TrackIndex);
						} else {
							rotated = false;
						}
						if (PrefabIndex < EnvironmentItems.Length) {
							// Restored items get the same setup as freshly placed ones: outline
							// off and ModifyPrefab on.
							GameObject NewItem = Instantiate (EnvironmentItems [PrefabIndex], SetPosition, EnvironmentItems [PrefabIndex].gameObject.transform.rotation, EnvironmentParentObject);
							NewItem.GetComponent<cakeslice.Outline> ().RemoveOutline ();
							NewItem.GetComponent<cakeslice.Outline> ().enabled = false;
							NewItem.GetComponent<ModifyPrefab> ().enabled = true;

							//Rotate
							if (rotated) {
								if (PrefabIndex == 0) {
									NewItem.transform.Rotate (0, 0, 90);
								} else if (PrefabIndex == 9) {
									NewItem.transform.Rotate (0, 0, 90);
								} else if (PrefabIndex == 34 || PrefabIndex == 47 || PrefabIndex == 48 || PrefabIndex == 49 || PrefabIndex == 59) {
									NewItem.transform.Rotate (0, 0, 90);
								} else {
									NewItem.transform.Rotate (0, 90, 0);
								}
							}

							// The lists and the undo buffer are appended to, not reset, so loading
							// adds to whatever they already hold.
							PlacedObjectsIndex.Add (PrefabIndex);
							PlacedObjectsPosition.Add (NewItem.transform.position);
							PlacedObjectsRotate.Add (rotated);
							//UndoStack
							StackIndex += 1;
							//if we are at our stack limit of 10, then need to shift stack down
							if (StackIndex > 9) {
								UndoStack [0] = UndoStack [1];
								UndoStack [1] = UndoStack [2];
								UndoStack [2] = UndoStack [3];
								UndoStack [3] = UndoStack [4];
								UndoStack [4] = UndoStack [5];
								UndoStack [5] = UndoStack [6];
								UndoStack [6] = UndoStack [7];
								UndoStack [7] = UndoStack [8];
								UndoStack [8] = UndoStack [9];
								StackIndex = 9;
							}
							//add item to undo stack for easy deletion
							UndoStack [StackIndex] = NewItem;
						}
					}
				}
			}
		}

		UpdateScreenCounter ();
		LoadRequested = false;
	}
	public void UndoPlacement() {
		// Only the ten most recent placements can be undone. Each undo removes the object in the
		// newest slot and the last entry of each parallel list. Once StackIndex reaches -1,
		// further calls do nothing.
		if (StackIndex >= 0 && UndoStack[StackIndex] != null)
		{
			DestroyObject (UndoStack [StackIndex]);
			PlacedObjectsIndex.RemoveAt (PlacedObjectsIndex.Count - 1);
			PlacedObjectsPosition.RemoveAt (PlacedObjectsPosition.Count - 1);
			PlacedObjectsRotate.RemoveAt(PlacedObjectsRotate.Count - 1);
			StackIndex -= 1;
			if (StackIndex < -1) {
				StackIndex = -1;
			}
		}
	}

	public void ClearAll() {
		HideDeleteQuestion ();
		PlacedObjectsIndex.Clear ();
		PlacedObjectsPosition.Clear ();
		PlacedObjectsRotate.Clear ();
		// Resetting StackIndex disables undo; old references in the buffer stay until later
		// placements overwrite them.
		StackIndex = -1;

		// The search includes inactive children and the parent itself. Anything named
		// PrefabContainer is kept, including the parent if it has that name, and everything else
		// is destroyed.
		Transform[] allchildren = EnvironmentParentObject.GetComponentsInChildren<Transform>(true);
		foreach (Transform child in allchildren)
		{
			if (child.name != "PrefabContainer") {
				Destroy (child.gameObject);
			}		
		}

		// Only the text is updated; the counter colour stays as it was.
		ObjectCounter.text = PlacedObjectsPosition.Count + "/100";
	}

	//Change Terrain
	public void ChangeTerrain()
	{
		// Wraps to the first texture after the last. The choice is persisted only by
		// SaveEnvironment.
		groundTextureIndex += 1;
		if (groundTextureIndex > GroundTextures.Length -1) {
			groundTextureIndex = 0;

		}

		GroundMaterial.SetTexture("_MainTex",GroundTextures[groundTextureIndex]);
	}

	public void BackToMenu() {
		PlayerPrefs.SetInt ("LevelRequested",0);
		AudioListener.pause = false;
		Application.LoadLevel (13);
	}

	public void ShowDeleteQuestion() {
		DeleteQuestion.SetActive (true);
	}

	public void HideDeleteQuestion() {
		DeleteQuestion.SetActive (false);
	}

	public void ClickOnPrefabs() {
		// Spawns only when nothing is held, so repeated clicks don't create extra copies.
		if (CurrentItem == null) {
			NewCurrentItem ();
		}
	}
	public void ChangeRotation() {
		// Any held copy is destroyed, so the next spawn picks up the new flag through
		// NewCurrentItem.
		RotationOn = !RotationOn;
		//Rotate Object
		if (CurrentItem != null) {
			Destroy (CurrentItem);
		}
		if (RotationOn == true) {
			if (CurrentItem != null) {
				if (PrefabID == 0) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else if (PrefabID == 9) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else if (PrefabID == 34) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else if (PrefabID == 47) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else if (PrefabID == 48) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else if (PrefabID == 49) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else if (PrefabID == 59) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else {
					CurrentItem.transform.Rotate (0, 90, 0);
				}
			}
			// The button is mirrored while rotation is on and restored when it is off.
			RotateButton.transform.localScale = new Vector3(-1, 1, 1);
		} else {
			if (CurrentItem != null) {
				if (PrefabID == 0) {
					CurrentItem.transform.Rotate (0, 0, -90);
				} else if (PrefabID == 9) {
					CurrentItem.transform.Rotate (0, 0, -90);
				} else if (PrefabID == 34) {
					CurrentItem.transform.Rotate (0, 0, -90);
				} else if (PrefabID == 47) {
					CurrentItem.transform.Rotate (0, 0, -90);
				} else if (PrefabID == 48) {
					CurrentItem.transform.Rotate (0, 0, -90);
				} else if (PrefabID == 49) {
					CurrentItem.transform.Rotate (0, 0, -90);
				} else if (PrefabID == 59) {
					CurrentItem.transform.Rotate (0, 0, 90);
				} else {
					CurrentItem.transform.Rotate (0, -90, 0);
				}
			}
			RotateButton.transform.localScale = new Vector3(1, 1, 1);
		}
	}

}
