using UnityEngine;

public class UICamera : MonoBehaviour
{

    public Canvas MyCanvas;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        MyCanvas.worldCamera = Camera.main;
	}
}
