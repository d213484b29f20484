/*
 * Runs the end-of-level stadium. Setup anchors it to a parent transform, picks a single- or
 * dual-lane layout and gives the crowd renderers random colours. The first OnFinishLineReached
 * call after Setup turns on the confetti and starts a loop that keeps swapping poses among the
 * crowd members in each of three lists. Setup must run before the other calls, because it sets the
 * parent that RefreshPosition needs and resets the one-shot flag.
 */
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameStadiumManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Setup, not Awake, so it stays null until some stadium has been set up.
        /// </summary>
        public static EndGameStadiumManager Instance;
        public Vector3 SingleLanePosition = Vector3.zero;
        public Vector3 DualLanePosition = new Vector3(0, 0, 16.4f);
        public CurrentLevel CurrentLevel;
        public GameObject[] ToDisableInSingleLane;
        public Renderer[] AnimatedPeople;
        public ParticleSystem[] ConfettisParticles;
        public AnimationClip Anim1;
        public AnimationClip Anim2;
        public AnimationClip Anim3;

        private bool _started;
        private Transform _referenceParent;
        private int _materialCount = 9;
        private bool _isSingleLane;
        public List<Transform> _anim1People;
        public List<Transform> _anim2People;
        public List<Transform> _anim3People;

        public List<GameObject> objectsToDsableIfNewLevelBonus;

        /// <summary>
        /// Hides the listed objects when isLevelBonus is true and shows them otherwise. Destroyed
        /// or null entries are skipped.
        /// </summary>
        public void DisableIfNewLevelBonus(bool isLevelBonus)
        {
            foreach (GameObject stadium in objectsToDsableIfNewLevelBonus)
            {
                if (stadium)
                    stadium.SetActive(!isLevelBonus);
            }
        }
        
        /// <summary>
        /// Removes null entries from the three crowd lists. The i-- makes the loop check the same
        /// index again, because the next element has shifted into it.
        /// </summary>
        void Awake()
        {
            for (int i = 0; i < _anim1People.Count; i++)
            {
                if (_anim1People[i] == null)
                    _anim1People.RemoveAt(i--);
            }
            for (int i = 0; i < _anim2People.Count; i++)
            {
                if (_anim2People[i] == null)
                    _anim2People.RemoveAt(i--);
            }
            for (int i = 0; i < _anim3People.Count; i++)
            {
                if (_anim3People[i] == null)
                    _anim3People.RemoveAt(i--);
            }
        }
        

        public void Setup(Level level, Transform parent)
        {
            _referenceParent = parent;
            _started = false;
            StopAllCoroutines();
            Instance = this;
            // Bonus levels and level 1 use the single-lane layout. That choice drives both the
            // position and which objects are hidden.
            _isSingleLane = level.isBonusLevel || CurrentLevel.currentLevel == 1;
            RefreshPosition();
            foreach (GameObject GO in ToDisableInSingleLane)
            {
                if (GO != null)
                    GO.SetActive(!_isSingleLane);
            }

            foreach (ParticleSystem particle in ConfettisParticles)
            {
                if (particle != null)
                    particle.gameObject.SetActive(false);
            }

            foreach (Renderer renderer in AnimatedPeople)
            {
                if (renderer != null)
                    AnimateMaterial(renderer);
            }
            
            void AnimateMaterial(Renderer RENDERER)
            {
                RENDERER.SetPropertyBlock(MaterialPropertyBlockUtils.pixelPropBlock);
                // The colour is written after the block is applied to the renderer, so the
                // renderer receives what the shared block held before this call.
                MaterialPropertyBlockUtils.pixelPropBlock.SetColor("_Color", new Color(Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f)));
            }
        }
        
        /// <summary>
        /// Copies the parent's world scale and moves to the parent plus the lane offset, scaled by
        /// the x scale. For example, DualLanePosition (0, 0, 16.4) with a parent scale of 2 puts
        /// the stadium 32.8 units along z. Nothing happens before Setup has set a parent.
        /// </summary>
        public void RefreshPosition()
        {
            if (_referenceParent != null)
            {
                transform.localScale = _referenceParent.lossyScale;
                transform.position = _isSingleLane ? _referenceParent.position + SingleLanePosition * transform.localScale.x : _referenceParent.position + DualLanePosition * transform.localScale.x;
            }
        }
        
        /// <summary>
        /// Only the first call after Setup does anything. Later calls return early until Setup
        /// clears _started again.
        /// </summary>
        public void OnFinishLineReached(bool isPlayer)
        {
            if (_started)
                return;
            _started = true;
            
            foreach (ParticleSystem particle in ConfettisParticles)
            {
                if(particle != null)
                    particle.gameObject.SetActive(true);
            }
            
            StartCoroutine(Animate());
        }

        /// <summary>
        /// Samples the clip at evenly spaced times on each person's parent. With a 3 s clip and 4
        /// people, the times are 0, 0.75, 1.5 and 2.25 s. Every entry needs a parent.
        /// </summary>
        private void OrganizeAnimations(List<Transform> people, AnimationClip anim)
        {
            int count = people.Count;
            float offset = anim.length / count;
            for (int i = 0; i < count; i++)
            {
                anim.SampleAnimation(people[i].parent.gameObject, i * offset);
            }
        }
        

        /// <summary>
        /// Shifts poses two slots down the list. Each transform takes the pose of the one two
        /// places later, and the last two take the first two poses. For [A, B, C, D] the result is
        /// [C, D, A, B]. With exactly two people the poses are written back unchanged.
        /// </summary>
        private void IterateThroughList(List<Transform> people)
        {
            if(people == null ||  people.Count <= 1)
                return;
            
            Vector3 firstPosition  = people[0].localPosition;
            Vector3 firstScale = people[0].localScale;
            Vector3 firstRotation = people[0].localEulerAngles;
            Vector3 secondPosition = people[1].localPosition;
            Vector3 secondScale = people[1].localScale;
            Vector3 secondRotation = people[1].localEulerAngles;
            
            for (int i = 0; i < people.Count - 2; i++)
            {
                people[i].localPosition = people[i + 2].localPosition;
                people[i].localScale = people[i + 2].localScale;
                people[i].localEulerAngles = people[i + 2].localEulerAngles;

            }

            people[people.Count - 1].localPosition = secondPosition;
            people[people.Count - 1].localScale = secondScale;
            people[people.Count - 1].localEulerAngles = secondRotation;
            
            people[people.Count - 2].localPosition = firstPosition;
            people[people.Count - 2].localScale = firstScale;
            people[people.Count - 2].localEulerAngles = firstRotation;
        }

        
        /// <summary>
        /// Runs until Setup calls StopAllCoroutines or the object is disabled. It shuffles all
        /// three lists every 0.02 s.
        /// </summary>
        private IEnumerator Animate()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.02f);
                IterateThroughList(_anim1People);
                IterateThroughList(_anim2People);
                IterateThroughList(_anim3People);
            }
        }
    }
}
