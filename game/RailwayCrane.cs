/*
 * Swings a crane between rot 0 and rotMaxCrane and, at each end, takes or drops a crate according
 * to the Load mode: loading takes a crate at rotMaxCrane and drops it at 0, where BindCrate fixes
 * it to craneContainer, and unloading does the reverse. Update runs this cycle every frame and
 * flips Load when CrateCount reaches CrateCountMax or 0. RotateCrane, called from the button or
 * from polled controller input, only reverses the swing direction.
 */
using UnityEngine;
using System.Collections;

public class RailwayCrane : MonoBehaviour
{
	public bool craneRotateOut;
	public bool craneAction;

	/// <summary>
	/// Swing angle. One frame's step can carry it past 0 or rotMaxCrane, so the end checks use
	/// &lt;= and &gt;=.
	/// </summary>
	public float rot;
	public float rotMaxCrane;
	public float rotSpeedCrane;
	
	public GameObject crane;
	public GameObject cargo;
	public GameObject cargoPrefab;
	public GameObject craneHook;
	public GameObject craneContainer;
	
	public int CrateCount;
	public int CrateCountMax = 3;
	/// <summary>
	/// Set on every Load flip and cleared only when the crane starts swinging out, so no crate is
	/// handled until the next outward swing.
	/// </summary>
	public bool Pause;
	public TrainController Engine;
	private LanguageManager thisLanguageManager;
	public GameObject ToggleTrackButton;
	public GameObject ToggleTrackButtonBack;
	public GameObject CraneButton;
	
	public bool Load = true;
	
	private bool ControllerWaiting;

	private void Start()
	{
		thisLanguageManager = LanguageManager.Instance;
	}

	private void Update()
	{
		if (CraneButton.activeInHierarchy && !ControllerWaiting)
		{
			StartCoroutine(SlowCaptureController());
		}
		
		if (Load && CrateCount >= CrateCountMax)
		{
			Load = false;
			Pause = true;
		}
		
		if (!Load && CrateCount <= 0)
		{
			Load = true;
			Pause = true;
		}
		
		if (rot <= 0 || rot >= rotMaxCrane)
		{
			if (Load && !Pause) // LOAD
			{
				if (!cargo && rot >= rotMaxCrane)
				{
					// A new crate is spawned only while fewer than CrateCountMax objects carry the
					// trainCargo tag; otherwise the nearest loose one is reused.
					if (GameObject.FindGameObjectsWithTag("trainCargo").Length < CrateCountMax)
					{
						cargo = Instantiate(cargoPrefab);
					}
					else
					{
						cargo = GetClosestCargo(GameObject.FindGameObjectsWithTag("trainCargo")).gameObject;
					}
					
					cargo.transform.position = craneHook.transform.position;
					cargo.transform.parent = craneHook.transform;
					cargo.GetComponent<Rigidbody>().useGravity = false;
					cargo.GetComponent<Rigidbody>().isKinematic = true;
					
					craneAction = false;
				}
				else if (rot <= 0 && cargo != null)
				{
					// cargo stays set until BindCrate clears it 0.2 s later, so this check stops
					// the already dropped, now non-kinematic crate from being dropped and counted
					// again in the meantime.
					if (cargo.GetComponent<Rigidbody>().isKinematic)
					{
						craneHook.transform.DetachChildren();
						cargo.GetComponent<Rigidbody>().useGravity = true;
						cargo.GetComponent<Rigidbody>().isKinematic = false;
		
						StartCoroutine(BindCrate());
						
						CrateCount++;
						TrainController.Score++;
					}
				}
			}
		}
		
		if (rot <= 0 || rot >= rotMaxCrane)
		{
			if (!Load && !Pause) // UNLOAD
			{
				if (!cargo && rot <= 0)
				{
					// With Load false, GetClosestCargo skips no crates, so kinematic crates fixed
					// to craneContainer can be taken.
					cargo = GetClosestCargo(GameObject.FindGameObjectsWithTag("trainCargo")).gameObject;
					cargo.transform.position = craneHook.transform.position;
					cargo.transform.parent = craneHook.transform;
					cargo.GetComponent<Rigidbody>().useGravity = false;
					cargo.GetComponent<Rigidbody>().isKinematic = true;
					
					craneAction = false;
				}
				else if (rot >= rotMaxCrane && cargo != null)
				{
					if (cargo.GetComponent<Rigidbody>().isKinematic)
					{
						craneHook.transform.DetachChildren();
						cargo.GetComponent<Rigidbody>().useGravity = true;
						cargo.GetComponent<Rigidbody>().isKinematic = false;
						cargo = null;
						
						CrateCount--;
						TrainController.Score++;
					}
				}
			}
		}
		
		// Example: rotSpeedCrane 45 at 0.02 s per frame adds 0.9 to rot, so a rotMaxCrane of 90 is
		// reached after 100 frames.
		if (craneRotateOut && rot < rotMaxCrane)
		{
			crane.transform.Rotate(Vector3.forward * rotSpeedCrane * Time.deltaTime); // turn clockwise
			rot += rotSpeedCrane * Time.deltaTime;
			Pause = false;
		}
		else if (!craneRotateOut && rot > 0.0f)
		{
			crane.transform.Rotate(-Vector3.forward * rotSpeedCrane * Time.deltaTime); // turn anti-clockwise
			rot -= rotSpeedCrane * Time.deltaTime;
		}
	}
	
	public void CaptureController()
	{
		if (Input.GetAxis ("Horizontal3") > 0.5f)
		{
			RotateCrane();
		}
	}
	
	private IEnumerator SlowCaptureController()
	{
		ControllerWaiting = true;
		// Update starts this only when none is waiting, so the axis is read about every 0.1 s and
		// a held stick reverses the swing at each read.
		yield return new WaitForSeconds(0.1f);
		ControllerWaiting = false;
		
		CaptureController();
	}
	
	private IEnumerator BindCrate()
	{
		yield return new WaitForSeconds(0.2f);
		if (cargo != null)
		{
			cargo.transform.parent = craneContainer.transform;
			cargo.GetComponent<Rigidbody>().useGravity = false;
			cargo.GetComponent<Rigidbody>().isKinematic = true;
			cargo = null;
		}
	}
	
	private Transform GetClosestCargo(GameObject[] cargo)
    {
		Transform tMin = null;
        float minDist = Mathf.Infinity;
        Vector3 currentPos = craneHook.transform.position;
        foreach (GameObject t in cargo)
        {
			if (Load && t.GetComponent<Rigidbody>().isKinematic) continue;
			
            float dist = Vector3.Distance(t.transform.position, currentPos);
            if (dist < minDist)
            {
                tMin = t.transform;
                minDist = dist;
            }
        }
		
		// prevent no cargo to pick up on restart
		if (tMin == null)
		{
			// Here cargo is the parameter, which must not be empty: when every crate was skipped,
			// the first one is returned whatever its distance.
			tMin = cargo[0].transform;
		}
        return tMin;
    }
	
	public void RotateCrane()
	{
		craneAction = true;
		craneRotateOut = !craneRotateOut;
	}
	
	private void OnGUI()
	{
		// OnGUI can run several times per frame, so these visibility changes are reapplied each
		// time; outside the listed scenes the track buttons keep their last state.
		if (Engine.GetSpeed() == 0 && Engine.CarIndex == 30)
		{
			ToggleTrackButton.SetActive(false);
			ToggleTrackButtonBack.SetActive(false);
			CraneButton.SetActive(true);
		}
		else
		{
			CraneButton.SetActive(false);
			if (Application.loadedLevelName == "FarmLand" || Application.loadedLevelName == "AirportRun" || Application.loadedLevelName == "Metro"
			|| Application.loadedLevelName == "Desert" || Application.loadedLevelName == "MountainTrail" || Application.loadedLevelName == "KidsScene")
			{
				ToggleTrackButton.SetActive(true);
				ToggleTrackButtonBack.SetActive(true);
			}
		}
	}
}
