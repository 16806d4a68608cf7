/*
 * Plain stand-in for the Unity engine's UI, which can't run here: the state of texts and images.
 */
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public Color color = Color.white;
    }
}
