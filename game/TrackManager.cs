using UnityEngine;

public class TrackManager : MonoBehaviour {

	//Public train Object
	public TrainController Train;
	public SplinePathMeshBuilder MyTrack;

	// Use this for initialization
	void Start () 
	{
		if (Train == null) {Train = GameObject.FindGameObjectWithTag("Player").GetComponent<TrainController>();}
		if (MyTrack == null) {MyTrack = gameObject.GetComponent<SplinePathMeshBuilder>();}
	}

	// Update is called once per frame
	void Update () 
	{
		if (MyTrack.CapWidth != Train.TrainInformation.TrainInformation[Train.SelectedEngine].TrackWidth) 
		{
			MyTrack.CapWidth = Train.TrainInformation.TrainInformation[Train.SelectedEngine].TrackWidth;
			MyTrack.Refresh();
		}
	}
}
