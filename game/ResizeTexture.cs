/*
 * Sets the GUITexture's pixel inset once at start so that it spans the whole screen from the
 * origin.
 */
using UnityEngine;

[System.Serializable]
public class ResizeTexture : MonoBehaviour
{
	// Use this for initialization
	public void Start()
	{
		// pixelInset is a Rect struct, so each field is changed on a copy and written back. On a
		// 1920 by 1080 screen the result is x 0, y 0, width 1920, height 1080.
		Rect inset = this.gameObject.GetComponent<GUITexture>().pixelInset;
		inset.width = Screen.width;
		this.gameObject.GetComponent<GUITexture>().pixelInset = inset;
		inset = this.gameObject.GetComponent<GUITexture>().pixelInset;
		inset.height = Screen.height;
		this.gameObject.GetComponent<GUITexture>().pixelInset = inset;
		inset = this.gameObject.GetComponent<GUITexture>().pixelInset;
		inset.x = 0;
		this.gameObject.GetComponent<GUITexture>().pixelInset = inset;
		inset = this.gameObject.GetComponent<GUITexture>().pixelInset;
		inset.y = 0;
		this.gameObject.GetComponent<GUITexture>().pixelInset = inset;
	}

	// Update is called once per frame
	public void Update()
	{
	}

	public void Main()
	{
	}
}
