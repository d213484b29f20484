using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skin of ground mesh to create in editor mode
/// Consist of a mesh list to create
/// </summary>
[System.Serializable]
public class SplineSkin
{
    [SerializeField] public List<GameObject> groundPrefabs = new List<GameObject>();
}
