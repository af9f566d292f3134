// Stand-in for the Unity engine: immediate-mode GUI that records what it draws for the host and
// answers the button the host pressed; styles, fonts and textures are plain data.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        public static void Box(Rect position, string text) { Host.Draw("box", text); }

        public static void Box(Rect position, string text, GUIStyle style) { Host.Draw("box", text); }

        public static void Box(Rect position, GUIContent content, GUIStyle style) { Host.Draw("box", content.text); }

        /// <summary>
        /// Nothing is recorded for this overload, so a texture box never shows up in Host.drawn,
        /// while Unity draws the texture inside the box.
        /// </summary>
        public static void Box(Rect position, Texture image, GUIStyle style) { }

        public static bool Button(Rect position, string text)
        {
            Host.Draw("button", text);
            return Host.Pressed(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public class GUIStyle
    {
        public bool stretchHeight, stretchWidth, wordWrap;
        public ImagePosition imagePosition;
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState hover = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIContent
    {
        public Texture image;
        public string text = string.Empty;
        public string tooltip = string.Empty;
    }

    public enum TextAnchor { UpperCenter, MiddleLeft, MiddleCenter }

    public enum ImagePosition { ImageAbove }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D();
    }

    public class Font : Object
    {
    }
}
