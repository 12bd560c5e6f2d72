/*
 * Maps the performance level saved under the PerformanceLevel key to a quality preset, forward
 * rendering, a camera far clip distance and terrain detail distances. UpdateQualitySettings
 * applies all of this once at start and can be called again after the setting changes. Update then
 * reapplies only the camera values every frame for Very Low, Medium and High.
 */
using UnityEngine;

[System.Serializable]
public class SceneManager : MonoBehaviour
{
    string performanceLevel;

	// Use this for initialization
	public void Start()
	{
		UpdateQualitySettings();
	}

	public void UpdateQualitySettings()
	{
		// Also frees unreferenced assets and keeps the screen from dimming while the game runs.
		Resources.UnloadUnusedAssets ();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Cached in the field so Update can read it each frame. A stored value that matches none
		// of the five names leaves every setting untouched.
		performanceLevel = PlayerPrefs.GetString("PerformanceLevel");

        if (performanceLevel == "Very Low")
        {
			// Passing true also applies the costly parts of the preset at once.
			QualitySettings.SetQualityLevel(0, true);
			if (Camera.main != null)
			{
				Camera.main.renderingPath = RenderingPath.Forward;
				if (Application.loadedLevelName == "KidsScene")
				{
					Camera.main.farClipPlane = 350.0f;
				}
				else if (Application.loadedLevelName == "CustomEnvironment")
				{
					Camera.main.farClipPlane = 460.0f;
				}
				else
				{
					Camera.main.farClipPlane = 200.0f;
				}
			}
			if (Terrain.activeTerrain != null)
			{
				Terrain.activeTerrain.basemapDistance = 60.0f;
				Terrain.activeTerrain.treeDistance = 100.0f;
			}
		}
        else if (performanceLevel == "Low")
        {
            QualitySettings.SetQualityLevel(1, true);
			if (Camera.main != null)
			{
				Camera.main.renderingPath = RenderingPath.Forward;
			}
			if (Terrain.activeTerrain != null)
			{
				Terrain.activeTerrain.basemapDistance = 80.0f;
			Terrain.activeTerrain.treeDistance = 300.0f;
			}
        }
		else if (performanceLevel == "Medium")
        {
			QualitySettings.SetQualityLevel(2, true);
			if (Camera.main != null)
			{
				Camera.main.renderingPath = RenderingPath.Forward;
			}
			if (Terrain.activeTerrain != null)
			{
				Terrain.activeTerrain.basemapDistance = 100.0f;
			}
		}
        else if (performanceLevel == "High")
        {
			// Unlike the lower levels, High and Very High change the quality preset only when a
			// main camera exists.
			if (Camera.main != null)
			{
				QualitySettings.SetQualityLevel(3, true);
				if (Terrain.activeTerrain != null)
				{
					Terrain.activeTerrain.basemapDistance = 430.0f;
				}
				Camera.main.renderingPath = RenderingPath.Forward;
				if (Application.loadedLevelName == "CustomEnvironment")
				{
					Camera.main.farClipPlane = 460.0f;
				}
				else
				{
					Camera.main.farClipPlane = 430.0f;
				}
			}
        }
        else if (performanceLevel == "Very High")
        {
			if (Camera.main != null)
			{
				QualitySettings.SetQualityLevel(4, true);
				if (Terrain.activeTerrain != null)
				{
					Terrain.activeTerrain.basemapDistance = 800.0f;
				}
				Camera.main.renderingPath = RenderingPath.Forward;
				Camera.main.farClipPlane = 800.0f;
			}
        }
	}

	// Update is called once per frame
	public void Update()
	{
        // Runs every frame, so any far clip distance set elsewhere for these levels is
        // overwritten; Low and Very High are never reapplied here.
        if (performanceLevel == "Very Low")
        {
			if (Camera.main != null)
			{
				Camera.main.renderingPath = RenderingPath.Forward;
				if (Application.loadedLevelName == "KidsScene")
				{
					Camera.main.farClipPlane = 350.0f;
				}
				else if (Application.loadedLevelName == "CustomEnvironment")
				{
					Camera.main.farClipPlane = 460.0f;
				}
				else
				{
					Camera.main.farClipPlane = 200.0f;
				}
			}
		}
		else if (performanceLevel == "Medium")
        {
			// Medium gets its far clip of 460, or 500 in CustomEnvironment, only here, because
			// UpdateQualitySettings leaves it unchanged.
			if (Camera.main != null)
			{
				Camera.main.renderingPath = RenderingPath.Forward;
				if (Application.loadedLevelName == "CustomEnvironment")
				{
					Camera.main.farClipPlane = 500.0f;
				}
				else
				{
					Camera.main.farClipPlane = 460.0f;
				}
			}
		}
        else if (performanceLevel == "High")
        {
			if (Camera.main != null)
			{
				Camera.main.renderingPath = RenderingPath.Forward;
				if (Application.loadedLevelName == "CustomEnvironment")
				{
					Camera.main.farClipPlane = 460.0f;
				}
				else
				{
					Camera.main.farClipPlane = 430.0f;
				}
			}
		}
	}
}
