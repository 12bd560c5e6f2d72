/*
 * Builds draggable markers for the control points of the given Curvy splines, and saves or
 * restores their positions in PlayerPrefs for each track. Start waits for the first spline, then
 * InitPosAndRot loads the saved markers for the current TrackIndex or, failing that, makes one
 * marker at each eligible control point. Each marker carries a MoveTrackSegment that points at its
 * control point and copies the marker's position into the spline while edit mode is on. Saving and
 * loading share one key scheme: a name, the marker index, a dash, then TrackIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.TerrainToMesh;

public class ModifyTrack : MonoBehaviour {
	public CurvySpline[] Splines;
	public GameObject MoverPrefab;
	public List<GameObject> Markers;
	public CustomEnvironment CustomEnvironmentController;

	// Use this for initialization
	IEnumerator Start () {
		// Only the first spline's initialization is awaited, checked once a frame, before any
		// marker is built.
		if (Splines [0]) {
			while (!Splines [0].IsInitialized) {
				yield return null;
			}
			InitPosAndRot ();
		}
	}

	void InitPosAndRot(){

		Markers = new List<GameObject>();
		CustomEnvironmentController = GameObject.FindGameObjectWithTag ("CustomEnvironment").GetComponent<CustomEnvironment> ();

		// A saved count for this track sends control to LoadEnvironment; the default markers below
		// are built only when nothing was saved or no saved entry matched.
		if (PlayerPrefs.HasKey ("TrackMarkerCount-" + CustomEnvironmentController.TrackIndex)) {
			if(LoadEnvironment())
				return;
		}

		Markers = new List<GameObject>();

		foreach (CurvySpline S in Splines) {
			foreach(CurvySplineSegment CSS in S.ControlPoints){				
				GameObject Mover;
				// A control point gets a marker when it has no connections or when its Connection
				// field is set; points that have connections but a null Connection are skipped.
				if (CSS.GetAllConnections ().Count > 0) {
					if (CSS.Connection != null) {//Single Connection
						Mover = Instantiate (MoverPrefab);
						Mover.transform.position = CSS.transform.position;
						Mover.name = CSS.name;
						Mover.GetComponent<MoveTrackSegment> ().MySplineSegment = CSS;
						Markers.Add (Mover);
						Debug.Log ("New Marker");
					}
				} else {
					Mover = Instantiate (MoverPrefab);
					Mover.transform.position = CSS.transform.position;
					Mover.name = CSS.name;
					Mover.GetComponent<MoveTrackSegment> ().MySplineSegment = CSS;
					Markers.Add (Mover);
					Debug.Log ("New Marker");
				}
			}
		}
			
	}

	// Update is called once per frame
	void Update () {
	}

	public void SaveEnvironment(){

		for (int i = 0; i < Markers.Count - 1; i++) {			
			if (PlayerPrefs.HasKey ("TrackMarkerPosition" + i + "-" + CustomEnvironmentController.TrackIndex)) {				
				PlayerPrefs.DeleteKey ("TrackMarkerPosition" + i + "-" + CustomEnvironmentController.TrackIndex);				
			}
		}

		// Markers are stored in list order, so marker 2 on track 1 writes TrackMarkerPosition2-1,
		// TrackMarkerSplineName2-1 and TrackMarkerSegmentName2-1.
		int iterator = 0;
		foreach (var Marker in Markers) {
			PlayerPrefsX.SetVector3 ("TrackMarkerPosition"+iterator + "-"+ CustomEnvironmentController.TrackIndex, Marker.transform.position);			
			PlayerPrefs.SetString ("TrackMarkerSplineName"+iterator + "-"+ CustomEnvironmentController.TrackIndex, Marker.GetComponent<MoveTrackSegment> ().MySplineSegment.Spline.name);			
			PlayerPrefs.SetString ("TrackMarkerSegmentName"+iterator + "-"+ CustomEnvironmentController.TrackIndex, Marker.GetComponent<MoveTrackSegment> ().MySplineSegment.name);
			iterator++;
		}

		// The count is written last, and it is the key that InitPosAndRot and LoadEnvironment test
		// to decide whether a save exists.
		PlayerPrefs.SetInt ("TrackMarkerCount-" + CustomEnvironmentController.TrackIndex, iterator);
	}

	public bool LoadEnvironment(){
		if (PlayerPrefs.HasKey ("TrackMarkerCount-" + CustomEnvironmentController.TrackIndex)) {
			int count = PlayerPrefs.GetInt ("TrackMarkerCount-" + CustomEnvironmentController.TrackIndex);
			Debug.Log ("Found Marker Count" + count);

			for(int i = 0 ; i < count ; i++){	
				if (PlayerPrefs.HasKey ("TrackMarkerPosition" + i + "-" + CustomEnvironmentController.TrackIndex)) {
					Debug.Log ("TrackMarkerPosition"+i);
					Vector3 MarkerPosition = PlayerPrefsX.GetVector3 ("TrackMarkerPosition" + i + "-" + CustomEnvironmentController.TrackIndex);
					string MarkerSpline = PlayerPrefs.GetString ("TrackMarkerSplineName" + i + "-" + CustomEnvironmentController.TrackIndex);
					string SplineSegment = PlayerPrefs.GetString ("TrackMarkerSegmentName" + i + "-" + CustomEnvironmentController.TrackIndex);

					// Saved entries are matched back to control points by spline name and segment
					// name, so a renamed spline or segment loses its marker; each matching point
					// gets one under the same eligibility rule as InitPosAndRot.
					foreach (CurvySpline S in Splines) {
						if (S.name == MarkerSpline) {
							Debug.Log ("Found Spline");
							foreach (CurvySplineSegment CSS in S.ControlPoints) {
								if (CSS.name == SplineSegment) {
									GameObject Mover;
									if (CSS.GetAllConnections ().Count > 0) {
										if (CSS.Connection != null) {//Single Connection
											Debug.Log ("Found Connection Spline Segment");
											Mover = Instantiate (MoverPrefab);
											Mover.transform.position = MarkerPosition;
											Mover.name = CSS.name;
											Mover.GetComponent<MoveTrackSegment> ().MySplineSegment = CSS;
											Markers.Add (Mover);
											Debug.Log ("Load Marker"+CSS.name);
										}
									} else {
										Debug.Log ("Found Spline Segment");
										Mover = Instantiate (MoverPrefab);
										Mover.transform.position = MarkerPosition;
										Mover.name = CSS.name;
										Mover.GetComponent<MoveTrackSegment> ().MySplineSegment = CSS;
										Markers.Add (Mover);
										Debug.Log ("Load Marker"+CSS.name);
									}
								}
							}
						}
					}
				}			
			}
		}
		// Succeeds only if at least one marker was made, so a save whose names no longer match
		// falls back to the default layout.
		if (Markers.Count > 0)
			return true;
		
		return false;
	}
}
