/*
 * Cycles a preview image through the track sprites with wrap-around, saves the chosen index to
 * PlayerPrefs before loading the ad scene, returns to the menu on Escape, and deletes saved
 * placed-object keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrackSelector : MonoBehaviour
{
    public Image PreviewImage;
    int TrackIndex;
    public Sprite[] TrackSprites;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMenu();
        }
    }

    public void NextTrack()
    {
        TrackIndex++;
        // Stepping past the last sprite wraps to the first: with 3 sprites, index 2 becomes 3,
        // which resets to 0.
        if (TrackIndex > TrackSprites.Length - 1)
        {
            TrackIndex = 0;
        }
        PreviewImage.sprite = TrackSprites[TrackIndex];
    }

    public void PrevTrack()
    {
        TrackIndex--;
        if (TrackIndex < 0)
        {
            TrackIndex = TrackSprites.Length - 1;
        }
        PreviewImage.sprite = TrackSprites[TrackIndex]; 
    }

    public void StartCustomizationLevel()
    {
        // PlayerPrefs carries the request across the scene load, so both keys must be set before
        // LoadScene runs.
        PlayerPrefs.SetInt("LevelRequested", 14);
        PlayerPrefs.SetInt("TrackRequested", TrackIndex);
        UnityEngine.SceneManagement.SceneManager.LoadScene("AdScene");
    }

    public void BackToMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu3d");
    }

    public void ClearAllEnvironments()
    {
        // Each key is a prefix, then j, a dash, then i, covering j from 0 to 98 and i from 0 to 8;
        // a key is deleted only if it exists.
        for (int i = 0; i < 9; i++)
        {
            for(int j = 0; j < 99; j++)
            {
                if (PlayerPrefs.HasKey("PlacedObjectsPosition" + j + "-" + i))
                {
                    PlayerPrefs.DeleteKey("PlacedObjectsPosition" + j + "-" + i);
                }
                if (PlayerPrefs.HasKey("PlacedObjectsIndex" + j + "-" + i))
                {
                    PlayerPrefs.DeleteKey("PlacedObjectsIndex" + j + "-" + i);
                }
                if (PlayerPrefs.HasKey("PlacedObjectsRotate" + j + "-" + i))
                {
                    PlayerPrefs.DeleteKey("PlacedObjectsRotate" + j + "-" + i);
                }
            }
        }
    }
}
