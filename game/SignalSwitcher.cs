/*
 * Shows either a red or a green signal object and swaps them after a random wait, forever. A
 * coroutine raises Switch when its wait ends; Update then swaps the signals, clears the flag and
 * starts the next wait.
 */
using UnityEngine;
using System.Collections;

public class SignalSwitcher : MonoBehaviour
{
public Transform SignalRed;
public Transform SignalGreen;
public int minWait;
public int maxWait;
public int waitTime;

public bool Switch;

public virtual void Start ()
{
	// These overwrite any values set in the editor.
	minWait = 10;
	maxWait = 20;
	NewWaitTime();
	StartCoroutine(SetSwitch());
	
}

public virtual void Update ()
{
	if(Switch)
	{
		if(SignalRed.gameObject.activeInHierarchy)
		{
			SignalGreen.gameObject.SetActive(true);
			SignalRed.gameObject.SetActive(false);
		}
		else
		{
			SignalGreen.gameObject.SetActive(false);
			SignalRed.gameObject.SetActive(true);
		}
		Switch = false;
		NewWaitTime();
		// The next coroutine starts only after the previous one has set Switch, so only one wait
		// runs at a time.
		StartCoroutine(SetSwitch());
	}
}

public virtual IEnumerator SetSwitch ()
{
	yield return new WaitForSeconds(waitTime);
	Switch = true;
}

public virtual void NewWaitTime ()
{
	// The integer Random.Range excludes its maximum, so waits are whole seconds from 10 to 19.
	waitTime = Random.Range(minWait, maxWait);
}

}
