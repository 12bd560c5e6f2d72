/*
 * Holds the main and opposite splines, premade track objects and spline walkers set in the
 * inspector; Start and Update do nothing yet.
 */
using UnityEngine;

public class TrackChangeController : MonoBehaviour
{
    public CurvySpline[] MainSplines;
    public CurvySpline[] OppositeSplines;
    public GameObject[] PremadeTracks;
    int TrackIndex;
    public SplineWalkerDistance[] SplineWalkers;
    public SplineWalkerDistance[] OppositeSplineWalkers;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
