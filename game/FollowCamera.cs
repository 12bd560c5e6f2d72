using UnityEngine;

//Camera follows the object being placed or the track marker being moved in the custom environment
public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public bool TrackModifier;
    public Vector3 Offset = new Vector3(0, 30, -30);

    //Keep the camera above and behind the target while one is set
    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        transform.position = target.position + Offset;
        transform.LookAt(target);
    }
}
