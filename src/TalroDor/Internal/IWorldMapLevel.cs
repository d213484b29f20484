using DG.Tweening;
using TMPro;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// One level on the world map: its cylinder, the segment to the next level, its number and its
    /// particles. IWorldMapTheme links and colours them.
    /// </summary>
    public class IWorldMapLevel : MonoBehaviour
    {
        public IWorldMapLevel before;
        public IWorldMapLevel after;
        public Transform betweenLevel;
        public Renderer rendererBetweenObstacle;
        public Renderer cylinderRenderer;
        public TextMeshPro textLevel;
        public ParticleSystem particle;
        public Vector3 lookAtVector = Vector3.up;

        public IThemeData data;

        public void SetData(IThemeData data)
        {
            this.data = data;
        }

        public void SetText(int level)
        {
            textLevel.text = level.ToString();
        }

        public void SetCylinderRenderer(Material mat)
        {
            cylinderRenderer.sharedMaterial = mat;
        }

        /// <summary>
        /// Colours the segment from this level to the next one.
        /// </summary>
        public void SetRendererBetween(Material mat)
        {
            rendererBetweenObstacle.sharedMaterial = mat;
        }

        public void SetParticleColor(Color color)
        {
            var main = particle.main;
            main.startColor = color;
        }

        public void ActivatePartice(bool active)
        {
            particle.gameObject.SetActive(active);
        }

        /// <summary>
        /// The current level's cylinder pulses up and back.
        /// </summary>
        public void DOAnimScale()
        {
            cylinderRenderer.transform.DOKill();
            cylinderRenderer.transform.localScale = Vector3.one;
            cylinderRenderer.transform.DOScale(1.2f, 0.4f).SetLoops(2, LoopType.Yoyo);
        }
    }
}
