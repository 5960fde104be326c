// Stand-in for the Unity engine's UI: GUIElement and GUITexture, the legacy screen-space image (colour, texture and inset kept, nothing drawn).
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }

    public sealed class GUITexture : GUIElement
    {
    }
}
