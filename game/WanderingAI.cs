/*
 * Walks the object forward every frame through its CharacterController, while a coroutine that
 * keeps restarting itself turns it 90 degrees after a random pause of 0.5 to 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class WanderingAI : MonoBehaviour
{
    CharacterController controller;
    public float speed = 5.0f;
    public float directionChangeInterval = 1f;
    public float maxHeadingChange = 30f;

    // Use this for initialization
    void Start()
    {
        controller = GetComponent<CharacterController>();
        StartCoroutine(SideTurn());
    }

    // Update is called once per frame
    void Update()
    {
        //make the ai husks walk forward 

        Vector3 forward = transform.TransformDirection(Vector3.forward);
        
        controller.SimpleMove(forward * speed);
    }

    IEnumerator SideTurn()
    {
        float waitTime = Random.value * 1.5f;
        // Random.value times 1.5 lies between 0 and 1.5, so a short wait such as 0.3 is raised to
        // 0.5.
        if (waitTime<0.5f)
        {
            waitTime = 0.5f;
        }

        yield return new WaitForSeconds(waitTime);
        transform.Rotate(0, 90f, 0);
        // Starting a new run keeps the turns repeating.
        StartCoroutine(SideTurn());
    }

}
