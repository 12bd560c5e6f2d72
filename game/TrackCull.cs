/*
 * Shows only some of four track pieces, chosen by how far a spline walker has gone. The walker's
 * distance is turned into the spline's TF value with DistanceToTF, and that value falls into one
 * of four bands. The start band and the end band both show pieces 0 and 3. The two middle bands
 * show pieces 0 and 1, then 1 and 2. Tracks must hold at least four transforms that each have a
 * Renderer.
 */
using UnityEngine;

public class TrackCull : MonoBehaviour
{
    public SplineWalkerDistance SplineCurvy;
    public Transform[] Tracks;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // At a distance of zero or less, the renderers keep whatever state they last had.
        if(SplineCurvy.Distance > 0){
            float tf = SplineCurvy.Spline.DistanceToTF(SplineCurvy.Distance);
            if(tf< 0.2){
                // piece start
                Tracks[0].GetComponent<Renderer>().enabled = true;
                Tracks[1].GetComponent<Renderer>().enabled = false;
                Tracks[2].GetComponent<Renderer>().enabled = false;
                Tracks[3].GetComponent<Renderer>().enabled = true;
            }
            else if(tf < 0.45){
                // rail 1
                Tracks[0].GetComponent<Renderer>().enabled = true;
                Tracks[1].GetComponent<Renderer>().enabled = true;
                Tracks[2].GetComponent<Renderer>().enabled = false;
                Tracks[3].GetComponent<Renderer>().enabled = false;
            }
            else if(tf < 0.7){
                // rail 2
                Tracks[0].GetComponent<Renderer>().enabled = false;
                Tracks[1].GetComponent<Renderer>().enabled = true;
                Tracks[2].GetComponent<Renderer>().enabled = true;
                Tracks[3].GetComponent<Renderer>().enabled = false;
            }
            else{
                // piece end
                Tracks[0].GetComponent<Renderer>().enabled = true;
                Tracks[1].GetComponent<Renderer>().enabled = false;
                Tracks[2].GetComponent<Renderer>().enabled = false;
                Tracks[3].GetComponent<Renderer>().enabled = true;
            }

        }
        
    }
}
