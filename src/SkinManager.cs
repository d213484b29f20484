using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Collects skins and takes every skin of the game off, before another one is put on.
    /// </summary>
    public class SkinManager : SingletonMB<SkinManager>
    {
        [SerializeField] private List<Skin> skins;

        /// <summary>
        /// A null skin (no skin was left to give) is ignored.
        /// </summary>
        public void CollectSkin(Skin skin)
        {
            if (skin != null)
            {
                skin.IsCollected = true;
            }
        }

        public void RestIsUsed()
        {
            foreach (Skin skin in skins)
            {
                skin.IsUsed = false;
            }
        }
    }
}
