using UnityEngine;

//Show only the children near the main camera, turned off while editing the custom environment
public class DistanceCull : MonoBehaviour
{
    public float Distance = 300;

    void Update()
    {
        if (Camera.main == null)
        {
            return;
        }
        foreach (Transform Child in transform)
        {
            bool Near = Vector3.Distance(Child.position, Camera.main.transform.position) <= Distance;
            if (Child.gameObject.activeSelf != Near)
            {
                Child.gameObject.SetActive(Near);
            }
        }
    }
}
