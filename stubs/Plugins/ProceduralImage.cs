// Stand-in for the Procedural UI Image plug-in (UnityEngine.UI.ProceduralImage): an Image with rounded-corner settings.
namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image
    {
        [SerializeField] private float borderWidth;
        [SerializeField] private float falloffDistance = 1f;

        public float BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }

        public float FalloffDistance
        {
            get { return falloffDistance; }
            set { falloffDistance = value; }
        }
    }
}
