/*
 * A coin layout whose Start does nothing, so its coins appear only when SpawnAll is called. Each
 * spawned coin is scaled to five times unit size.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class Coin3DSpawnable : Spawnable<Coin3D>
    {
        protected override void Start()
        {

        }

        public override Coin3D Spawn(Vector3 localPosition)
        {
            var coin3d = base.Spawn(localPosition);
            coin3d.transform.localScale = 5 * Vector3.one;
            return coin3d;
        }
    }
}
