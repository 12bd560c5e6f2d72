using UnityEngine;
using UnityEngine.UI;

public class MoreInfoController : MonoBehaviour {

	public Text CopyrightText;
	public Text VersionText;
	public GameObject LoadingObjects;

	// Use this for initialization
	void Start () {
		CopyrightText.text = "© 2014-" + System.DateTime.Now.Year + " branoLia ALL RIGHTS RESERVED";
		VersionText.text = "Version: " + Application.version;
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void LoadMainMenu(){
		LoadingObjects.SetActive (true);
		Application.LoadLevel (0);
	}
}
