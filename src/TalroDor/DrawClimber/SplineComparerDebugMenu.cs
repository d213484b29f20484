/*
 * Holds inspector references for the spline comparer's debug display: one text per comparison mode
 * for its percentage and two sprite renderers per mode, first the reference grid, second the
 * compared grid, whose textures get overwritten.
 */
using UnityEngine;
using TMPro;
using TalroDor.Internal.Spline;
using TalroDor.Internal.SO;
using UnityEngine.UI;

namespace TalroDor.DrawClimber
{
    public class SplineComparerDebugMenu : MonoBehaviour
    {
        public TextMeshPro DefaultText;
        public TextMeshPro FixeText;
        public TextMeshPro CenteredText;
        public TextMeshPro ScaledText;
        public SpriteRenderer DefaultTex1;
        public SpriteRenderer DefaultTex2;
        public SpriteRenderer FixeTex1;
        public SpriteRenderer FixeTex2;
        public SpriteRenderer CenteredTex1;
        public SpriteRenderer CenteredTex2;
        public SpriteRenderer ScaledCenteredTex1;
        public SpriteRenderer ScaledCenteredTex2;
    }
}
