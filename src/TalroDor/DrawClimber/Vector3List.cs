/*
 * Serializable class that wraps a single list of Vector3 points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
	[System.Serializable]
	public class Vector3List {
		public List<Vector3> vector3List;
	}
}
