// Stand-in for the game engine's UI text (UnityEngine.UI.Text): holds the text; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
