// Stand-in for Unity UI (UnityEngine.UI): Graphic, MaskableGraphic, Image, RawImage, Text (state only, nothing drawn).
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        private int m_FadeId;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Null here, unlike Unity, which returns the canvas default material, so material stays
        /// null until one is set.
        /// </summary>
        public virtual Material defaultMaterial { get { return null; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // Plain: fades color.a (there is no CanvasRenderer), at once when duration <= 0 or inactive.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_FadeId++;
            if (duration <= 0f || !isActiveAndEnabled)
            {
                SetAlpha(alpha);
                return;
            }
            StartCoroutine(Fade(m_FadeId, color.a, alpha, duration, ignoreTimeScale));
        }

        private void SetAlpha(float alpha)
        {
            Color c = color;
            c.a = alpha;
            color = c;
        }

        private IEnumerator Fade(int id, float from, float to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                if (id != m_FadeId)
                {
                    yield break;
                }
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                SetAlpha(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public float pixelsPerUnitMultiplier
        {
            get { return m_PixelsPerUnitMultiplier; }
            set { m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); }
        }
    }

    /// <summary>
    /// Empty here, with no texture or uvRect as in Unity's RawImage.
    /// </summary>
    public class RawImage : MaskableGraphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
