// Stand-in for the Procedural UI Image plug-in (UnityEngine.UI.ProceduralImage): an Image (the rounded corners are not drawn).
namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image
    {
    }
}
