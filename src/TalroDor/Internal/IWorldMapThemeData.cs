/*
 * Asset pairing a theme prefab with the per-level state list that IWorldMapTheme reads and writes
 * by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{

    public class IWorldMapThemeData : ScriptableObject
    {
        public IWorldMapTheme prefab;
        public List<IThemeData> datas;
    }
}
