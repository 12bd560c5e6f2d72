/*
 * Creates a copy of the prefab as a child each time this object is enabled, and destroys that copy
 * when the object is disabled.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{

    public GameObject PrefabToSpawn;
    private GameObject SpawnedPrefab;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDisable()
    {
        Destroy(SpawnedPrefab);

    }
    void OnEnable()
    {

        SpawnedPrefab = Instantiate(PrefabToSpawn, transform);
    }

}
