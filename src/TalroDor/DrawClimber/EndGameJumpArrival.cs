/*
 * Marks one landing block of the end jump. Init, called by EndGameJump, stores the block's coin
 * value and colours, writes the amount with a coin sprite and paints the block in its inactive
 * colour. When a Player-tagged collider of a first finisher enters, the block reports its value to
 * the jump, turns to its active colour and switches on its effects.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

namespace TalroDor.DrawClimber
{
    public class EndGameJumpArrival : MonoBehaviour
    {
        public TextMeshPro CoinText;
        public List<GameObject> ReachedFX;
        public MeshRenderer BlocRenderer;

        private EndGameJump _endGameJump;
        private Color _colorInactive;
        private Color _colorActive;
        private int _coinValue;

        public void Init(EndGameJump endGameJump, int coinValue, Color colorInactive, Color colorActive)
        {
            _endGameJump = endGameJump;
            _coinValue = coinValue;
            _colorActive = colorActive;
            _colorInactive = colorInactive;

            CoinText.text = coinValue.ToString() + "  <sprite=\"CoinUI\" index=0>";
            BlocRenderer.material.color = _colorInactive;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                // Searches from the collider's parent, so the collider must have a parent. Blocks
                // that were never initialised ignore hits.
                PlayerBase player = other.transform.parent.GetComponentInParent<PlayerBase>();
                if (player != null && _endGameJump != null)
                {
                    if (player.finishedFirst)
                    {
                        _endGameJump.OnArrival(_coinValue);
                        BlocRenderer.material.color = _colorActive;
                        foreach (GameObject fx in ReachedFX)
                        {
                            fx.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
