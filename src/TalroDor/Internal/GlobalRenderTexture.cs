/*
 * Global value asset referencing one RenderTexture, with no behaviour beyond IGlobalValue.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Renderer Texture", menuName = "AA/Global Variables/Create Global Renderer Texture")]
    public class GlobalRenderTexture : IGlobalValue<RenderTexture>
    {
        
    }
}
