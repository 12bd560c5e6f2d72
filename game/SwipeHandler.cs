/*
 * Switches between a left, front and right cab view in response to arrow keys or a one-finger
 * horizontal swipe. Moving toward the left view goes front to left or right to front, and moving
 * toward the right view goes front to right or left to front; a request past either end is
 * ignored. Each switch method hides all three cabs, then shows one cab with its camera and hides
 * the other two cameras. Swipe state lives in StartPos and SwipeID between frames.
 */
using UnityEngine;
using UnityEngine.UI;


public class SwipeHandler : MonoBehaviour
{
    /// <summary>
    /// Screen position where the tracked finger touched down, used as the origin of the swipe
    /// delta.
    /// </summary>
    private Vector2 StartPos;

    public Camera CameraLeft;
    public Camera CameraRight;
    public Camera CameraFront;

    public Transform CabLeft;
    public Transform CabRight;
    public Transform CabFront;

    /// <summary>
    /// fingerId of the touch being tracked as a swipe; -1 means no swipe is in progress and the
    /// next Began touch is accepted.
    /// </summary>
    private int SwipeID = -1;

    /// <summary>
    /// Minimum swipe length in screen pixels before a view switch is considered.
    /// </summary>
    private float minMovement = 20.0f;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Hiding every cab first leaves exactly one cab active, whatever the previous view was.
    /// </summary>
    private void Front()
    {
        CabLeft.gameObject.SetActive(false);
        CabRight.gameObject.SetActive(false);
        CabFront.gameObject.SetActive(false);

        CabFront.gameObject.SetActive(true);
        CameraFront.gameObject.SetActive(true);
        CameraLeft.gameObject.SetActive(false);
        CameraRight.gameObject.SetActive(false);
    }

    private void Left()
    {
        CabLeft.gameObject.SetActive(false);
        CabRight.gameObject.SetActive(false);
        CabFront.gameObject.SetActive(false);

        CameraFront.gameObject.SetActive(false);
        CameraRight.gameObject.SetActive(false);
        CameraLeft.gameObject.SetActive(true);
        CabLeft.gameObject.SetActive(true);

    }

    private void Right()
    {
        CabLeft.gameObject.SetActive(false);
        CabRight.gameObject.SetActive(false);
        CabFront.gameObject.SetActive(false);

        CameraRight.gameObject.SetActive(true);
        CabRight.gameObject.SetActive(true);

        CameraFront.gameObject.SetActive(false);
        CameraLeft.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Update stops only when all three cameras are missing; if just one is missing, the later
        // accesses are still reached.
        if (!CameraLeft && !CameraRight && !CameraFront)
            return;

        // Check for Keyboard switch view
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // The active camera tells which view is shown. The touch loop below still runs in the
            // same frame after a key switch.
            if (CameraFront.gameObject.activeInHierarchy)
                Left();
            else if ( CameraRight.gameObject.activeInHierarchy)
                Front();
            else
                return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (CameraFront.gameObject.activeInHierarchy)
                Right();
            else if (CameraLeft.gameObject.activeInHierarchy)
                Front();
            else
                return;
        }

        // Process touches
        foreach (Touch touch in Input.touches)
        {
            // Get position relative to lower left corner of screen
            Vector2 curPos = touch.position;

            // Check if this is the start of a swipe
            if (touch.phase == TouchPhase.Began && SwipeID == -1)
            {
                // Only the first finger to touch down is tracked; other fingers are skipped until
                // this swipe ends.
                SwipeID = touch.fingerId;
                StartPos = curPos;
            }
            else if (touch.fingerId != SwipeID)
            {
                // Current touch is not our swipe, ignore
                continue;
            }
            else
            {
                // See if user moved far enough to trigger swipe
                Vector2 deltaSwipe = curPos - StartPos;
                // The swipe resolves on the first Moved frame past 20 pixels. For example, a start
                // of (100,100) and a current position of (130,110) give a delta of (30,10) with a
                // length of about 31.6, which is horizontal and positive. Vertical swipes also
                // clear SwipeID but switch nothing.
                if (touch.phase == TouchPhase.Moved &&
                    deltaSwipe.magnitude > minMovement)
                {
                    // End the swipe
                    SwipeID = -1;

                    // This is the main piece
                    if (Mathf.Abs(deltaSwipe.x) > Mathf.Abs(deltaSwipe.y))
                    {
                        // Horizontal swipe, check for direction
                        if (deltaSwipe.x > 0)
                        {
                            // A rightward finger motion brings in the view on the left. The return
                            // below ends all of Update, so touches later in the list are not
                            // processed.
                            if (CameraFront.gameObject.activeInHierarchy)
                                Left();
                            else if (CameraRight.gameObject.activeInHierarchy)
                                Front();
                            else
                                return;
                        }
                        else
                        {
                            // A leftward finger motion brings in the view on the right.
                            if (CameraFront.gameObject.activeInHierarchy)
                                Right();
                            else if (CameraLeft.gameObject.activeInHierarchy)
                                Front();
                            else
                                return;
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Canceled ||
                    touch.phase == TouchPhase.Ended)
                {
                    // Done with touch, clear id
                    SwipeID = -1;
                }
            }
        }
    }
}
