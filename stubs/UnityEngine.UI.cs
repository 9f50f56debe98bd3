// Stand-in for Unity's UI components: plain holders of what a screen would show.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        public void SetNativeSize()
        {
            if (texture != null)
            {
                ((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
            }
        }
    }

    public class Button : Behaviour
    {
        /// <summary>The button's own Image, added when the object has none.</summary>
        public Image image
        {
            get { return GetComponent<Image>() ?? gameObject.AddComponent<Image>(); }
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}
