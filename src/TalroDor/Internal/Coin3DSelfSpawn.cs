/*
 * Spawns its own coins on Start: one at the local origin, or, when doubleCoins is set, two coins
 * 1.5 units above and below it. Every spawned coin is scaled to five times unit size.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class Coin3DSelfSpawn : Spawnable<Coin3D>
    {
        public bool doubleCoins = false;
        protected override void Start()
        {
            if (doubleCoins)
            {
                Spawn(Vector3.zero + Vector3.up * 1.5f);
                Spawn(Vector3.zero + Vector3.down * 1.5f);
            }
            else
            {
                Spawn(Vector3.zero);
            }
        }

        public override Coin3D Spawn(Vector3 localPosition)
        {
            var coin3d = base.Spawn(localPosition);
            // The scale is set after the base spawn, so this value replaces whatever scale the
            // coin had when it came back.
            coin3d.transform.localScale = 5 * Vector3.one;
            return coin3d;
        }
    }
}
