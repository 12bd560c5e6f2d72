/*
 * Runs a train selection screen that shows one engine from Engines at a time, with the first
 * engine picked from the saved requested level. Buttons or a controller step through engines,
 * start the game or leave. A coroutine polls the controller every 0.1 seconds and moves a
 * highlight over four buttons. Starting saves the engine and level to PlayerPrefs, sends an
 * analytics event and loads the ad scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class TrainChooser : MonoBehaviour {

	public GameObject[] Engines;// engine array
	public Text TrainNameText ;// train name text
	public Text TrainDescriptionText ; // train description

	public GameObject LoadingObjects ; // loading
	public TrainInfo TrainInformation ; // train description class

	public Button NextButton ; // next button
	public Button PrevButton ; // prev button

	public Button StartButton ; // start button
	public Button BackButton ; // back button


	/// <summary>
	/// Set while SlowCaptureController waits, so Update runs at most one polling coroutine at a
	/// time.
	/// </summary>
	bool ControllerWaiting ; 
	/// <summary>
	/// Highlighted button: 0 none, 1 prev, 2 next, 3 start, 4 back.
	/// </summary>
	int controlIndex ; 

	int EngineIndex = 9 ;
	int LevelRequested = 1 ;


	void Start () {
	
		LoadingObjects.SetActive(false) ;

		if(PlayerPrefs.HasKey("LevelRequested")){
			LevelRequested = PlayerPrefs.GetInt("LevelRequested");
		}

		// Each listed level opens on a fixed engine. Levels not listed keep the default index 9,
		// and the default level 1 opens on 42.
		if(LevelRequested == 6){
			EngineIndex = 48;
		}else if(LevelRequested == 10){
			EngineIndex = 12;
		}else if(LevelRequested == 2){
			EngineIndex = 45;
		}else if(LevelRequested == 1){
			EngineIndex = 42;
		}else if(LevelRequested == 7){
			EngineIndex = 43;
		}else if(LevelRequested == 5){
			EngineIndex = 50;
		}else if(LevelRequested == 3){
			EngineIndex = 17;
		}else if(LevelRequested == 12){
			EngineIndex = 11;
		}

		DisplayCurrentTrain() ;

		controlIndex = 0 ;
	}

	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape)) {
			LoadMainMenu();
		}

		if(!ControllerWaiting){
			StartCoroutine(SlowCaptureController()) ;
		}


		transform.LookAt(TrainInformation.transform);


		NextButton.image.color = Color.white ;
		StartButton.image.color = Color.white ;
		PrevButton.image.color = Color.white ;
		BackButton.image.color = Color.white ;

		if(controlIndex == 1) {       // prev
			PrevButton.image.color = Color.gray ;

		} else   if(controlIndex == 2) {  // next
			NextButton.image.color = Color.gray ;

		} else   if(controlIndex == 3) { // start
			StartButton.image.color = Color.gray ;

		} else if(controlIndex == 4) { // back
			BackButton.image.color = Color.gray ;
		}
	}

	// capatures input from controller
	IEnumerator SlowCaptureController(){

		ControllerWaiting = true ;

		yield return new WaitForSeconds(0.1f);
		ControllerWaiting = false ;


		CaptureController();

	}



	#region menu controls

	public void LoadMainMenu(){
		LoadingObjects.SetActive(true) ;
		Application.LoadLevel(0) ;
	}



	// loads level
	public void LoadNextLevel(){

		// The saved index is one less than the shown index. For example, shown 0 saves the last
		// index, shown 33 to 37 all save 31, and shown 40 saves 40.
		int selectedEngine = EngineIndex - 1;
		if(selectedEngine<0)selectedEngine = Engines.Length - 1 ;
		else if(selectedEngine> 31 && selectedEngine <38) selectedEngine = 31 ;
		else if(EngineIndex == 40)  selectedEngine = 40 ;


		PlayerPrefs.SetInt("SelectedEngine", selectedEngine ) ;
		PlayerPrefs.SetInt("LevelRequested", LevelRequested ) ;

		string eName = "SelectedEngine" ;
		Dictionary<string,object> pData = new Dictionary<string, object>();
		// Analytics logs the name of the displayed engine, not the saved index.
		pData.Add("SelectedEngine",  Engines[EngineIndex].name);
		Analytics.CustomEvent( eName , pData );

		LoadingObjects.SetActive(true) ;

		Application.LoadLevel("AdScene") ;
	}



	#endregion


	#region engine game objects

	void DisplayCurrentTrain(){
		// hide all
		foreach(GameObject Engine in Engines){
			Engine.SetActive(false) ;
		}

		Engines[EngineIndex].SetActive(true) ;
		TrainNameText.text = Engines[EngineIndex].GetComponent<EngineInfo>().EngineName ;
		TrainDescriptionText.text = TrainInformation.TrainDescription(EngineIndex) ;
	}
	#endregion

	#region engine controls
	public void Next() {
		#region subway train selection
		// Level 6 steps only through the subway ring in NextSubway.
		if(LevelRequested == 6){

			NextSubway();
		}else{

			// Indices 32 to 37 jump to 38 and 40 is skipped. For example, Next from 31 goes to 38,
			// and from 39 it goes to 41.
			EngineIndex++;
			if (EngineIndex > (Engines.Length - 1))
				EngineIndex = 0;
			else if(EngineIndex>31 && EngineIndex<39) EngineIndex = 38 ;
			else if(EngineIndex == 40) EngineIndex =41 ;
		}

		#endregion

		DisplayCurrentTrain();
}
	public void CaptureController(){
		// Fire1 activates whichever button is highlighted; index 0 does nothing.
		if(Input.GetButton("Fire1")){
			if(controlIndex == 1) { // prev
				Prev();
			} else  if(controlIndex == 2) {  // next
				Next();
			}else if(controlIndex == 3) { // start
				LoadNextLevel();
			} else if(controlIndex == 4) { // back
				LoadMainMenu();
			}
		}



		// Each axis past 0.5 moves the highlight by one, so several axes can add up in one poll.
		// The Vertical axis runs opposite to the others.
		if (Input.GetAxis("Vertical3") > 0.5f ) {
			controlIndex++;
		}
		
		if (Input.GetAxis("Vertical3") < -0.5f ) {
			controlIndex--;
		}

		if (Input.GetAxis("Horizontal3") > 0.5f ) {
			controlIndex++;
		}
		
		if (Input.GetAxis("Horizontal3") < -0.5f ) {
			controlIndex--;
		}

		if (Input.GetAxis("Horizontal") > 0.5f ) {
			controlIndex++;
		}
		
		if (Input.GetAxis("Horizontal") < -0.5f ) {
			controlIndex--;
		}
		if (Input.GetAxis("Vertical") > 0.5f ) {
			controlIndex--;
		}
		
		if (Input.GetAxis("Vertical") < -0.5f ) {
			controlIndex++;
		}

		// Out-of-range values do not wrap around: above 4 or below 1 both reset to 0, so moving
		// back from prev clears the highlight.
		if(controlIndex>4){
			controlIndex = 0 ;
		}

		if(controlIndex<1){
			controlIndex = 0 ;
		}
	}

	public void Prev(){
		#region subway train selection
		if(LevelRequested == 6){
			
			PrevSubway();
		}else{
			// Prev skips 40 and maps 32 to 37 onto 31. For example, from 38 Prev lands on 31.
			EngineIndex--;
			if(EngineIndex<0) EngineIndex = Engines.Length - 1 ;
			else if(EngineIndex == 40) EngineIndex = 39 ;
			else if(EngineIndex > 31 && EngineIndex < 38) EngineIndex = 31 ;
		}
		#endregion
		DisplayCurrentTrain();
	}


	#endregion

	#region subway trains
	/// <summary>
	/// Cycles 13, 19, 20, 47, 48 and back to 13; any other index stays unchanged.
	/// </summary>
	public  void NextSubway(){

		if(EngineIndex == 13 ){
			EngineIndex = 19 ;
		}else if(EngineIndex == 19){
			EngineIndex = 20 ;
		}else if( EngineIndex == 20){
			EngineIndex = 47 ;
		}else  if(EngineIndex == 47){
			EngineIndex = 48 ;
		}else  if(EngineIndex == 48){
			EngineIndex = 13 ;
		}
	}


	/// <summary>
	/// Walks the same ring as NextSubway in reverse.
	/// </summary>
	public void PrevSubway(){
		if(EngineIndex == 19 ){
			EngineIndex = 13 ;
		}else if(EngineIndex == 20){
			EngineIndex = 19 ;
		}else  if(EngineIndex == 47){
			EngineIndex = 20 ;
		}else  if(EngineIndex == 48){
			EngineIndex = 47 ;
		}else  if(EngineIndex == 13){
			EngineIndex = 48 ;
		}
	}
	#endregion
}
