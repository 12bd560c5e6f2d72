// Plain stand-in for the engine's UI: texts, images, buttons and sliders hold their values;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    // A button or slider is drawn by the image on its object.
    [RequireComponent(typeof(Image))]
    public class Selectable : MonoBehaviour
    {
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float current, min, max = 1f;

        // The value is kept within the range, as the engine's slider keeps it.
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }
}
