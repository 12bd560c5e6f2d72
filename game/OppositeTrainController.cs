/*
 * Stops an oncoming train once when SpawnPassenger returns true. After 60 seconds it sets the
 * train's spline speed to 10, and five seconds later it allows the next stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OppositeTrainController : MonoBehaviour {

    public TrainController OppositeTrain;
    public bool Stopped = false;

	// Use this for initialization
	void Start () {

        OppositeTrain = this.gameObject.GetComponent<TrainController>();
        Stopped = false;
	}
	
	// Update is called once per frame
	void Update () {

        // This is checked every frame, and the Stopped flag keeps a single stop from firing again
        // while the train waits.
        if (OppositeTrain.SpawnPassenger() == true)
        {
            if (Stopped == false)
            {
                if (OppositeTrain.BreakesAdjusted == false)
                {
                    if (OppositeTrain.SplineCurvy.Speed > 0)
                    {

                        OppositeTrain.PlayEngineSound();
                        OppositeTrain.StopTrain();
                        Stopped = true;
                        StartCoroutine(StartAgain());


                      
                    }
                }
            }


        }
	}

    public IEnumerator StartAgain(){

        yield return new WaitForSeconds(60f);
        OppositeTrain.SplineCurvy.Speed = 10f;
        yield return new WaitForSeconds(5f);
        // The flag is cleared five seconds after the restart, so a SpawnPassenger result that is
        // still true cannot stop the train again during that window.
        Stopped = false;

    }
}
