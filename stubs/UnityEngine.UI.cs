// Stand-in for Unity's UI (UnityEngine.UI), which cannot be had here; there is no renderer.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;

        /// <summary>Nothing to do without a renderer.</summary>
        public void SetNativeSize() { }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
