/*
 * Plays confetti from particle emitters pinned to the edges of the UI camera's view. Awake gathers
 * the particle renderers, positions the emitters and hides everything. Show repositions the
 * emitters and gives every renderer a material from a shuffled list, cycling through it when there
 * are more renderers than materials. It then turns on the bottom pair at once and, when
 * spawnLeftRight is set, the side pair half a second later. Hide switches off the root and all
 * four emitters.
 */
using System.Collections.Generic;
using TalroDor.ColonyShooterRL;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal
{
    public class UIConfettis : MonoBehaviour
    {
        public List<Material> materials;

        public Camera uiCam;

        public bool spawnLeftRight = false;

        public List<ParticleSystemRenderer> allParticles;

        public ParticleSystem leftParticleParent, rightParticleParent, bottomLeftParticleParent, bottomRightParticleParent;

        void InitListParticleRenderers()
        {
            // The list is built only when it is empty, so a list filled in the Inspector is kept
            // as it is and repeated calls add no duplicates. The side emitters are included only
            // if spawnLeftRight is set at the moment the list is built.
            if (allParticles == null || allParticles.Count == 0)
            {
                allParticles = new List<ParticleSystemRenderer>();
                foreach (ParticleSystemRenderer item in bottomLeftParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                {
                    allParticles.Add(item);
                }
                foreach (ParticleSystemRenderer item in bottomRightParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                {
                    allParticles.Add(item);
                }
                if (spawnLeftRight)
                {
                    foreach (ParticleSystemRenderer item in leftParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                    {
                        allParticles.Add(item);
                    }
                    foreach (ParticleSystemRenderer item in rightParticleParent.GetComponentsInChildren<ParticleSystemRenderer>(true))
                    {
                        allParticles.Add(item);
                    }
                }
            }
        }

        void Awake()
        {            
            InitListParticleRenderers();
            UpdateParticlePositions();
            Hide();
        }

        [ContextMenu("UpdateParticlePositions")]
        void UpdateParticlePositions()
        {
            Vector3 pos = leftParticleParent.transform.position;
            // Screen point (0,0) is the bottom-left corner, so the left emitter sits on the left
            // edge at three quarters of the screen height. Its z value keeps its current value.
            pos.x = uiCam.ScreenToWorldPoint(Vector3.zero).x;
            pos.y = uiCam.ScreenToWorldPoint(Vector3.up*uiCam.pixelHeight*3/4).y;
            leftParticleParent.transform.position = pos;

            pos = rightParticleParent.transform.position;
            // Negating x places the right emitter at the same distance on the other side of world
            // x = 0, at the same height as the left emitter.
            pos.x = -leftParticleParent.transform.position.x;
            pos.y = leftParticleParent.transform.position.y;
            rightParticleParent.transform.position = pos;

            Vector3 bottomPos = bottomLeftParticleParent.transform.position;
            // Example with a 1080×1920 view: x comes from screen x 810, which is three quarters of
            // the width, and y comes from screen y -96, a twentieth of the height below the bottom
            // edge.
            bottomPos.x = uiCam.ScreenToWorldPoint(Vector3.right*uiCam.pixelWidth*3/4).x;
            bottomPos.y = uiCam.ScreenToWorldPoint(-Vector3.up*uiCam.pixelHeight/20).y;
            bottomLeftParticleParent.transform.position = bottomPos;

            pos = bottomRightParticleParent.transform.position;
            pos.x = -bottomLeftParticleParent.transform.position.x;
            pos.y = bottomLeftParticleParent.transform.position.y;
            bottomRightParticleParent.transform.position = pos;
        }

        public void Show()
        {
            UpdateParticlePositions();
            InitListParticleRenderers();
            materials.Shuffle();

            allParticles.Shuffle();
            int currentIndex = 0;
            foreach (var particle in allParticles)
            {
                // Dividing by the gravity's y value makes the effective pull equal -7.3575
                // whatever Physics.gravity is set to. With the default -9.81 the modifier is 0.75.
                particle.GetComponent<ParticleSystem>().gravityModifier = -7.3575f/Physics.gravity.y;
                // The index modulo the material count cycles through the materials. For example,
                // with 3 materials, renderers 0 to 4 get materials 0, 1, 2, 0, 1. An empty
                // material list throws here.
                particle.material = materials[currentIndex % materials.Count];
                particle.trailMaterial = materials[currentIndex % materials.Count];
                currentIndex++;
            }

            gameObject.SetActive(true);
            // Every emitter is switched off first, so the ones turned on below are freshly
            // activated on each Show.
            leftParticleParent.gameObject.SetActive(false);
            rightParticleParent.gameObject.SetActive(false);
            bottomLeftParticleParent.gameObject.SetActive(false);
            bottomRightParticleParent.gameObject.SetActive(false);

            if (spawnLeftRight)
            {
                // When spawnLeftRight is false, the side emitters stay off for this Show.
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    leftParticleParent.gameObject.SetActive(true);
                    rightParticleParent.gameObject.SetActive(true);
                });
            }
            bottomLeftParticleParent.gameObject.SetActive(true);
            bottomRightParticleParent.gameObject.SetActive(true);
        }

        public void Hide()
        {
            // Deactivating the root hides everything. The emitters are also switched off one by
            // one, so a later Show finds them inactive.
            gameObject.SetActive(false);

            leftParticleParent.gameObject.SetActive(false);
            rightParticleParent.gameObject.SetActive(false);
            bottomLeftParticleParent.gameObject.SetActive(false);
            bottomRightParticleParent.gameObject.SetActive(false);
        }
    }
}
