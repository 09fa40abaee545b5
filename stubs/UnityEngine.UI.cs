// Stand-in for Unity's UI (namespace UnityEngine.UI): plain components that hold what the scripts set;
// the host draws nothing, and presses a button by calling its onClick.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    // Sits beside an Image on its object.
    public class Button : Component
    {
        public Action onClick;
    }
}
