// Stand-in for Unity's UI components (UnityEngine.UI) and Sprite: the fields the project's scripts read
// and write, and a Slider that clamps its value to its range and rounds it when wholeNumbers is on.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Sprite sprite;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                current = wholeNumbers ? (float)Math.Round(clamped) : clamped;
            }
        }
    }
}
