/*
 * Moves its object once when the scene starts, 6.5 units along x and 7 along z, keeping y
 * unchanged.
 */
using UnityEngine;

public class FlagOffset : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
        transform.position = new Vector3(transform.position.x + 6.5f, transform.position.y, transform.position.z + 7f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
