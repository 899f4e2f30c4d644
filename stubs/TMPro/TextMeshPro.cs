// Stand-in for TextMesh Pro (TMPro), which can't be had here: a component that holds its text.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = string.Empty;
    }
}
