/*
 * Picks the coin layout for a level. It first hides every layout in the list. If level1Only is
 * assigned and the level is 1, it activates that layout. Otherwise it activates the list entry
 * that SUtil.Get returns for the level. The activated layout is then told to spawn all its coins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    public class Coin3DSpawnablManager : AAMonoBehaviour
    {
        [SerializeField]
        private List<Coin3DSpawnable> list;

        [SerializeField]
        private Coin3DSpawnable level1Only;

        private void Awake()
        {
            foreach (var spawnable in list)
            {
                spawnable.gameObject.SetActive(false);
            }
        }

        public void DOSPAWN(int currentLevel)
        {
            foreach (var item in list)
            {
                item.gameObject.SetActive(false);
            }

            // When level1Only is not assigned, level 1 is looked up in the list like any other
            // level.
            if(level1Only)
            {
                if(currentLevel == 1)
                {
                    level1Only.gameObject.SetActive(true);
                    level1Only.SpawnAll();
                    // Returning here stops a list layout from also spawning on level 1.
                    return;
                }
                else
                {
                    level1Only.gameObject.SetActive(false);
                }
            }

            Coin3DSpawnable spawnable = SUtil.Get(list, currentLevel);
            spawnable.gameObject.SetActive(true);
            spawnable.SpawnAll();
        }
    }
}
