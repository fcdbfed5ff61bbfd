// Stand-in for Unity's UI (UnityEngine.UI): Text and Image hold their state; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
        public Sprite sprite;
    }
}
