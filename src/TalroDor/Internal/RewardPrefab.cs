/*
 * A Pickable base for rewards. Its OnCollect does nothing unless a subclass overrides it.
 */
using System;
using UnityEngine;

namespace TalroDor.Internal
{
    public class RewardPrefab : Pickable
    {
        public virtual void OnCollect(int index = 0, Action callback = null)
        {

        }
    }

}
