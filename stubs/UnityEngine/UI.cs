// Stand-in for the Unity engine: the UI components and pointer events the scripts use.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// UI text, image and dropdown; setting a dropdown value raises no change event here, unlike
    /// Unity's onValueChanged.
    /// </summary>
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public int fontSize;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Dropdown : Behaviour
    {
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        private int _value;

        // Choosing an entry shows its text in the caption.
        public int value
        {
            get { return _value; }
            set
            {
                _value = options.Count == 0 ? 0 : System.Math.Clamp(value, 0, options.Count - 1);
                captionText.text = options.Count == 0 ? string.Empty : options[_value].text;
            }
        }

        public void AddOptions(List<OptionData> newOptions)
        {
            options.AddRange(newOptions);
            value = _value;
        }

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }

        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;
    }
}
