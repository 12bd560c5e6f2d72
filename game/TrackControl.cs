/*
 * Each frame sets every assigned walker to loop on a closed spline and clamp on an open one, while
 * the on-screen toolbar writes the chosen track tag (main, upper or lower) into every walker's
 * AdditionalTags.
 */
using UnityEngine;

public class TrackControl : MonoBehaviour {

	public SplineWalkerCon[] Walkers;

	private int mDirection;
	private int mPreferredTrack;

	// Update is called once per frame
	void Update () 
	{
		foreach (SplineWalkerCon walker in Walkers) 
		{
			// Walkers without a spline are skipped, since Closed can't be read.
			if (walker && walker.Spline)
			{

				if (walker.Spline.Closed)
				{
					walker.Clamping = CurvyClamping.Loop;
				}
				else
				{
					walker.Clamping = CurvyClamping.Clamp;
				}
			}
		}
	}

	void OnGUI() 
	{
		GUILayout.BeginHorizontal();
		
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();

		GUILayout.Label("                                    Follow Track: ");
		// The toolbar returns index 0 to 2, kept between OnGUI calls.
		mPreferredTrack = GUILayout.Toolbar(mPreferredTrack, new string[] { "Main", "Upper", "Lower" });

		GUILayout.EndHorizontal();

		foreach (SplineWalkerCon walker in Walkers) 
		{
			switch (mPreferredTrack) 
			{
				case 0:
					walker.AdditionalTags = "MainTrack";
					break;
				case 1:
					walker.AdditionalTags = "UpperTrack";
					break;
				case 2:
					walker.AdditionalTags = "LowerTrack";
					break;
			}
		}
	}
}
