/*
 * Serializable record pairing a list of points with an arm type and smoothing value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [System.Serializable]
    public class ArmShapeList
    {
        public List<Vector3>vector3List;
        public ARM_TYPE armType;
        public float smoothing = 0.1f;
    }
}
