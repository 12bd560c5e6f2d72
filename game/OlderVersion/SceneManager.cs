/*
 * Applies the saved performance level to the camera, terrain and quality settings at startup,
 * switches the scene between a day look and a night look, and toggles the two train lights. Night
 * and Day each set the skybox, ambient colour, spot lights and day or night water together, and
 * store the choice under the "Night" preference, which Start and OnEnable read back to restore it.
 * Update's keys and OnGUI's buttons tell the current mode by comparing the active skybox with the
 * day and night materials, so the toggle only works while one of those two materials is the
 * skybox.
 */
using UnityEngine;


public class SceneManager : MonoBehaviour {
// Public variables
public Material dayMaterial;
public Material nightMaterial;
/// <summary>
/// Label of the day/night button; Night and Day set it to the mode now shown.
/// </summary>
private string ButtonText = "Night";
public float duration = 1.0f;
/// <summary>
/// Ambient colour that Night applies; its default is grey.
/// </summary>
public Color colorBlack = Color.grey;
public Color colorWhite = Color.white;
public Light TrainLight;
public Light TrainLight2;
public Light[] SpotLights;
public MeshRenderer NightTimeWater1;
public MeshRenderer NightTimeWater2;
public MeshRenderer DayTimeWater1;
public MeshRenderer DayTimeWater2;
public Texture Lights;
public Texture NightIcon;
/// <summary>
/// True only when the loaded level is named "Subway"; it hides the day/night button and stops Night
/// from switching on the train lights.
/// </summary>
private bool Subway;

 
// Use this for initialization
public virtual void  Start (){
// Starts in the day state: train lights, the first three spot lights and the night water off, day
// water on.
colorWhite = Color.white;
	TrainLight.enabled = false;
	TrainLight2.enabled = false;
	if(SpotLights[0])
	{
		SpotLights[0].enabled = false;
		SpotLights[1].enabled = false;
		SpotLights[2].enabled = false;
	}
	if(NightTimeWater1)
	{
		NightTimeWater1.enabled = false;
		DayTimeWater1.enabled = true;
	}
	if(NightTimeWater2)
	{
		NightTimeWater2.enabled = false;
		DayTimeWater2.enabled = true;
	}
	
	// Keeps the device screen from sleeping during the ride.
	Screen.sleepTimeout = SleepTimeout.NeverSleep;
	string PerfLevel = PlayerPrefs.GetString("PerformanceLevel");
	// Higher levels draw farther: Medium sets a base map distance of 45, Low and Very Low use
	// vertex-lit rendering with distance 0, and High uses 430 with a 600 far clip plane and no
	// fog. Any other value, including an empty one, leaves the camera unchanged.
	if(PerfLevel == "Medium")
	{
		if(Camera.mainCamera != null)
		{
			Camera.mainCamera.renderingPath = RenderingPath.Forward;
			if(Terrain.activeTerrain != null)
				Terrain.activeTerrain.basemapDistance = 45;
		}
	}
	else if(PerfLevel == "Low" || PerfLevel == "Very Low")
	{
		if(Camera.mainCamera != null)
		{
			Camera.mainCamera.renderingPath = RenderingPath.VertexLit;
			if(Terrain.activeTerrain != null)
				Terrain.activeTerrain.basemapDistance = 0;
		}
	}
	
	else if(PerfLevel == "High")
	{
		if(Camera.mainCamera != null)
		{
			Camera.mainCamera.renderingPath = RenderingPath.Forward;
			if(Terrain.activeTerrain != null)
				Terrain.activeTerrain.basemapDistance = 430;
			Camera.mainCamera.farClipPlane = 600;
			RenderSettings.fog = false;
		}
	}
	// Maps the level to a quality index: Very Low 0, Low 1, Medium 2, High 3. Passing false skips
	// the expensive changes when switching.
	if(PerfLevel == "Low"){
		QualitySettings.SetQualityLevel(1, false);
	}else if(PerfLevel == "Medium"){
		QualitySettings.SetQualityLevel(2, false);
	}else if(PerfLevel == "High"){
		QualitySettings.SetQualityLevel(3, false);
	}else if(PerfLevel == "Very Low"){
		QualitySettings.SetQualityLevel(0, false);
	}
	// The subway scene always uses vertex-lit rendering, whatever level was saved.
	if(Application.loadedLevelName == "Subway" && Camera.mainCamera != null)
		Camera.mainCamera.renderingPath = RenderingPath.VertexLit;
	
	// The subway starts at night, but the saved "Night" preference is read afterwards and decides
	// the final mode.
	if(Application.loadedLevelName == "Subway"){
		Subway = true;
		Night();
	}
	else
		Subway = false;
	
	if(PlayerPrefs.HasKey("Night"))
	{
		if(PlayerPrefs.GetString("Night") == "True")
			Night();
		else
			Day();
	}
}
/// <summary>
/// Re-applies the stored mode each time the object is enabled, so a mode chosen earlier survives
/// disabling and re-enabling.
/// </summary>
public virtual void  OnEnable (){
	if(PlayerPrefs.HasKey("Night"))
	{
		if(PlayerPrefs.GetString("Night") == "True")
			Night();
		else
			Day();
	}
}

public virtual void  Update (){
	if(Input.GetKeyDown(KeyCode.LeftAlt))
		TrainLights();
	if(Input.GetKeyDown(KeyCode.RightAlt))
		TrainLights();
	// N flips between day and night; if the skybox is neither material, nothing happens.
	if(Input.GetKeyDown(KeyCode.N)){
	 	if(RenderSettings.skybox == dayMaterial)
	 	{
	 		Night();
	 	}else if(RenderSettings.skybox == nightMaterial){
	 		Day();
	 	}
	}
}
public virtual void  OnGUI (){
	// Splits the screen, less a 20-pixel margin, into sixths. At 800×620 each cell is 130×100, so
	// the day/night button sits at x 390 and the Lights button at x 520, both spanning y 520 to
	// 620, with their 40-pixel icons drawn at y 550.
	int GUIWidth = (Screen.width - 20) / 6;
	int GUIHeight = (Screen.height - 20) / 6;
	// If the current scene is a subway hide the day/night button
	if(!Subway){
		
		// GUI Display to show the day and night cycle
		GUI.DrawTexture(new Rect(GUIWidth * 3, Screen.height - (GUIHeight / 2) - 20,40,40), NightIcon, ScaleMode.ScaleToFit, true, 0);
		if (GUI.Button(new Rect(GUIWidth * 3, Screen.height - GUIHeight, GUIWidth, GUIHeight), ButtonText)) {
			if(RenderSettings.skybox == dayMaterial){
				Night();
			}
			else if (RenderSettings.skybox == nightMaterial){
				Day();
			}
		}
 	}
	// GUI Display to show the lights on/off GUI button
	GUI.DrawTexture(new Rect(GUIWidth * 4, Screen.height - (GUIHeight / 2) - 20,40,40), Lights, ScaleMode.ScaleToFit, true, 0);
	if(GUI.Button(new Rect(GUIWidth * 4, Screen.height - GUIHeight, GUIWidth, GUIHeight), "Lights"))
		TrainLights();
}

/// <summary>
/// Flips each light separately, so if only one is on, the two swap instead of both switching.
/// </summary>
public virtual void  TrainLights (){
	//Toggles the Lights on the Train
	TrainLight.enabled = !TrainLight.enabled;
	TrainLight2.enabled = !TrainLight2.enabled;
}

public virtual void  Night (){
	// Set the Night scene and activate indoor lighting
	if(!Subway)
	{
		// In the subway the train lights are left as they are when night is set.
		TrainLight.enabled = true;
		TrainLight2.enabled = true;
	}
	RenderSettings.skybox = nightMaterial;
	RenderSettings.ambientLight = colorBlack;
    if(SpotLights[0])
	{
		SpotLights[0].enabled = true;
		SpotLights[1].enabled = true;
		SpotLights[2].enabled = true;
	} 
	if (NightTimeWater1)
	{
		NightTimeWater1.enabled = true;
		DayTimeWater1.enabled = false;
	}
	if (NightTimeWater2)
	{
		NightTimeWater2.enabled = true;
		DayTimeWater2.enabled = false;
	}
    
	// ButtonText is used for gui display so the User can see which cycle is currently On 
	ButtonText = "Night";
	// Stored as the text "True", the exact string that Start and OnEnable compare against.
	PlayerPrefs.SetString("Night", "True");
}

public virtual void  Day (){
	// Set the Day scene and deactivate indoor lighting	
	RenderSettings.skybox = dayMaterial;
	RenderSettings.ambientLight = colorWhite;
	// Day turns the train lights off in every scene, including the subway.
	TrainLight.enabled = false;
	TrainLight2.enabled = false;
    if(SpotLights[0])
	{
		SpotLights[0].enabled = false;
		SpotLights[1].enabled = false;
		SpotLights[2].enabled = false;
	} 
	if (NightTimeWater1)
	{
		NightTimeWater1.enabled = false;
		DayTimeWater1.enabled = true;
	}
	if (NightTimeWater2)
	{
		NightTimeWater2.enabled = false;
		DayTimeWater2.enabled = true;
	}
    
	// ButtonText is used for gui display so the User can see which cycle is currently On 
	PlayerPrefs.SetString("Night", "False");
	ButtonText = "Day";
}

/// <summary>
/// Only resets the skybox to the day material; the other day settings and the stored preference
/// stay as they are.
/// </summary>
public virtual void  Main (){
	RenderSettings.skybox = dayMaterial;
}
}

/*	This scene manager allows user to Transition easily between
	a Day and Night Scene, Allows user to enable or disable Lights attached
	to the Train through the Input Manager*/
