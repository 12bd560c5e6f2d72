using UnityEngine;

//Screen rects given in fractions of the screen
public static class GUIHelper
{
    //Fractions of the screen width and height to a rect in pixels
    public static Rect screenRect(float x, float y, float width, float height)
    {
        return new Rect(x * Screen.width, y * Screen.height, width * Screen.width, height * Screen.height);
    }
}
