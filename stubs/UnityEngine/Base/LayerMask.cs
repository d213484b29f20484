// Stand-in for the Unity engine (UnityEngine): LayerMask (layer table read from data/layers.txt).
using System;
using System.IO;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        static string[] s_Names;

        // "index name" per line; '#' starts a comment line.
        static string[] Names
        {
            get
            {
                if (s_Names != null) return s_Names;
                string[] names = new string[32];
                // Names come from data/layers.txt beside the executable and are read once, unlike
                // Unity, which uses the project's layer settings; later edits to the file go
                // unseen.
                string path = Path.Combine(AppContext.BaseDirectory, "data", "layers.txt");
                if (File.Exists(path))
                {
                    foreach (string raw in File.ReadAllLines(path))
                    {
                        string line = raw.Trim();
                        if (line.Length == 0 || line.StartsWith("#")) continue;
                        int space = line.IndexOf(' ');
                        if (space > 0 && int.TryParse(line.Substring(0, space), out int index) && index >= 0 && index < 32)
                            names[index] = line.Substring(space + 1).Trim();
                    }
                }
                else
                {
                    names[0] = "Default";
                    names[1] = "TransparentFX";
                    names[2] = "Ignore Raycast";
                    names[4] = "Water";
                    names[5] = "UI";
                }
                return s_Names = names;
            }
        }

        public static int NameToLayer(string layerName)
        {
            string[] names = Names;
            for (int i = 0; i < names.Length; i++)
                if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }
    }
}
