/*
 * Serializable class that wraps a single list of floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
	[System.Serializable]
	public class FloatList {
		public List<float> floatList;
	}
}
