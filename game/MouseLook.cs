/*
 * Rotates this object from joystick axes or a one-finger drag, but only while the pointer lies
 * inside a band that leaves out the screen edges. Start stores the starting rotation. Each frame,
 * yaw and pitch are added up, clamped and applied on top of that starting rotation.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
    
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;
    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -60F;
    public float maximumY = 60F;
    float rotationX = 0F;
    float rotationY = 0F;
    private Quaternion originalRotation;

    void Update()
    {
        Vector3 MouseLoc = Input.mousePosition;
        //get analog screen rect
        Rect analogStickRect = GUIHelper.screenRect(0.02f, 0.65f, 0.09f, 0.09f);

        float xPos = 22;
        float yPos =30;
        if (Screen.width > 1200)
        {
            xPos = analogStickRect.x + 88 + 4;
            yPos = 60;

        }
        else if (Screen.width >= 800)
        {
            xPos = analogStickRect.x + 44 + 2;
            yPos = 60;
        }
        else
        {
            xPos = analogStickRect.x + 23;
            yPos = 30;

        }

        // Only xPos from the branches above is kept, because yPos is replaced here. The accepted
        // band stays about a sixth of the screen away from the top and bottom and about half that
        // from the right. On a 1920 by 1080 screen, ThumbHeight is 176, so y from 176 to 904 and x
        // up to 1762 are accepted.
        int Thumbwidth = (Screen.width - 20) / 6;
        int ThumbHeight = (Screen.height - 20) / 6;
        yPos = ThumbHeight;
        float maxXPos = Screen.width - Thumbwidth/2;
        float maxYpos = Screen.height - ThumbHeight;

        // Outside the band the rotation is left unchanged, and the added-up angles keep their
        // values.
        if (MouseLoc.x < xPos || MouseLoc.x > maxXPos || MouseLoc.y < Screen.height - maxYpos || MouseLoc.y > (Screen.height - yPos))
        {
            return;
        }
        else{


            if (Input.GetJoystickNames().Length > 0)
            {

                rotationX += Input.GetAxis("Horizontal") * sensitivityX;
                rotationY -= Input.GetAxis("Vertical") * sensitivityY;


            }
                                   

            //drag camera
            if (Input.touchCount == 1)
            {

                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Touch PlayerTouch = Input.GetTouch(0);
                    Vector2 TouchDeltaPosition = PlayerTouch.deltaPosition;

                    // Touch deltas are subtracted at one degree per pixel and do not use the
                    // sensitivity fields, so horizontal drag turns the opposite way to the
                    // joystick's horizontal axis.
                    rotationX -= TouchDeltaPosition.x * 1;
                    rotationY -= TouchDeltaPosition.y * 1;

                }

            }

            rotationX = ClampAngle(rotationX, minimumX, maximumX);
            rotationY = ClampAngle(rotationY, minimumY, maximumY);

            Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
            Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);

            transform.localRotation = originalRotation * xQuaternion * yQuaternion;

        }
    }


    //use start so other manipulation run first
    void Start()
    {

        Rigidbody rb = GetComponent<Rigidbody>();

        if (rb)
        {
            // Make the rigid body not change rotation
            rb.freezeRotation = true;
        }

        // All later rotation is built on this value, so the view is always relative to how the
        // object started.
        originalRotation = transform.localRotation;

    }

    /// <summary>
    /// Wraps by at most one full turn, then clamps: -370 becomes -10, and 100 with the default
    /// pitch limits becomes 60.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {

        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);




    }

}
