/*
 * Lays copies of prefabs out along a BezierCurve and can move them along it like a conveyor belt.
 * UpdateMeshPrefab decides which prefab goes in each slot and the spacing between slot centres.
 * Build instantiates one TreadmillPart for each point the curve returns for those spacings and,
 * when animating, sets one part aside as a spare. DoUpdate then advances a shared 0–1 position
 * within each part's segment and rotates the list by one slot whenever that position wraps. Start
 * builds only while playing and, with onPlayerLevelOnly set, only when a Player sits under the
 * same Level; Clear and OnDestroy destroy the instantiated parts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TalroDor.SymmetryDrawing;
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using System.Linq;

namespace TalroDor.DrawClimber
{
	/// <summary>
	/// Treadmill module.
	/// </summary>
	public class Treadmill : MonoBehaviour
	{
		
		/// <summary>
		/// The rotation
		/// </summary>
		public Vector3 rotation = Vector3.zero;
		/// <summary>
		/// The scale
		/// </summary>
		public Vector3 scale = Vector3.one;
		/// <summary>
		/// The spawn dist
		/// </summary>
		public float spawnDist = 1f;
		/// <summary>
		/// The animation speed
		/// </summary>
		public float AnimationSpeed = 1f;
		/// <summary>
		/// The prefab mode
		/// </summary>
		public Spline.PREFAB_MODE prefabMode;
		/// <summary>
		/// The mesh prefab
		/// </summary>
		public List<GameObject> meshPrefab;
		/// <summary>
		/// The prefab scale list
		/// </summary>
		[HideInInspector]
		public List<Vector3> prefabScaleList;
		/// <summary>
		/// Holds each prefab's renderer bounds size, refilled by UpdateMeshPrefab in the same order
		/// as meshPrefab.
		/// </summary>
		List<Vector3> rendererBoundList = new List<Vector3> ();
		/// <summary>
		/// The use this renderer bounds
		/// </summary>
		public GameObject UseThisRendererBounds;
		/// <summary>
		/// The bezier curve
		/// </summary>
		public BezierCurve bezierCurve;
		/// <summary>
		/// The scale at start end
		/// </summary>
		public Vector3 scaleAtStartEnd = Vector3.one;
		/// <summary>
		/// The scale time ratio
		/// </summary>
		public float scaleTimeRatio = 1f;
		/// <summary>
		/// The do stretch
		/// </summary>
		public bool doStretch = false;
		/// <summary>
		/// The do rotate
		/// </summary>
		public bool doRotate = false;
		/// <summary>
		/// The do animation
		/// </summary>
		public bool doAnimation = false;

		/// <summary>
		/// The velocity ratio
		/// </summary>
		public float velocityRatio = 0f;
		/// <summary>
		/// The velocity duration
		/// </summary>
		public float velocityDuration = 0.5f;
		/// <summary>
		/// The hide object list
		/// </summary>
		public string hideObjectList = "1,1,1,1";
		/// <summary>
		/// The show unused part at start
		/// </summary>
		public bool showUnusedPartAtStart = false;
		/// <summary>
		/// The show unused part at end
		/// </summary>
		public bool showUnusedPartAtEnd = false;
		/// <summary>
		/// The layer for colliders
		/// </summary>
		public LayerMask layerForColliders;
		/// <summary>
		/// The physic material for colliders
		/// </summary>
		public PhysicMaterial physicMaterialForColliders;
		/// <summary>
		/// The receive shadows
		/// </summary>
		public bool receiveShadows = true;
		/// <summary>
		/// The cast shadows
		/// </summary>
		public bool castShadows = false;

		/// <summary>
		/// The do wave animation
		/// </summary>
		public bool doWaveAnimation = false;
		/// <summary>
		/// The wave pos
		/// </summary>
		public float wavePos = 0f;
		/// <summary>
		/// The wave amplitude
		/// </summary>
		public float waveAmplitude = 1f;
		/// <summary>
		/// The wave length
		/// </summary>
		public float waveLength = 1f;
		/// <summary>
		/// The wave speed
		/// </summary>
		public float waveSpeed = 1f;
		/// <summary>
		/// The wave length ratio
		/// </summary>
		private float waveLengthRatio = 1f;
		/// <summary>
		/// The wave smooth ratio
		/// </summary>
		public float waveSmoothRatio;
		/// <summary>
		/// The wave smooth length
		/// </summary>
		private float waveSmoothLength;
		/// <summary>
		/// The new wave pos
		/// </summary>
		private List<Vector3> newWavePos;
		/// <summary>
		/// The wave timer
		/// </summary>
		private float waveTimer = 0f;

		//hide object
		/// <summary>
		/// The hide object array
		/// </summary>
		bool[] hideObjectArray;
		/// <summary>
		/// The hide object index
		/// </summary>
		int hideObjectIndex = 0;

		//treadmill
		/// <summary>
		/// The treadmill parts list
		/// </summary>
		List<TreadmillPart> treadmillPartsList;
		/// <summary>
		/// The tmp point
		/// </summary>
		private Vector3 tmpPoint = Vector3.zero;
		/// <summary>
		/// The side1
		/// </summary>
		private Vector3 side1 = Vector3.zero;
		/// <summary>
		/// The side2
		/// </summary>
		private Vector3 side2 = Vector3.zero;
		/// <summary>
		/// The perpendicular
		/// </summary>
		private Vector3 Perpendicular = Vector3.zero;

		/// <summary>
		/// The prefab index
		/// </summary>
		List<int> prefabIndex = null;
		/// <summary>
		/// The lengths
		/// </summary>
		List<float> lengths = null;
		/// <summary>
		/// The spawn lengths
		/// </summary>
		List<float> spawnLengths = null;
		/// <summary>
		/// The renderer
		/// </summary>
		private Renderer renderer;
		/// <summary>
		/// The spline length
		/// </summary>
		private float splineLength;
		/// <summary>
		/// The current length
		/// </summary>
		float currentLength = 0;
		/// <summary>
		/// The orientation
		/// </summary>
		Vector3 orientation = Vector3.zero;
		/// <summary>
		/// The yoyo direct
		/// </summary>
		bool yoyoDirect = false;
		/// <summary>
		/// The built
		/// </summary>
		private bool built = false;
		/// <summary>
		/// The rotation list
		/// </summary>
		List<Vector3> rotationList;
		/// <summary>
		/// The prefab instance
		/// </summary>
		private GameObject prefabInstance;
		/// <summary>
		/// The treadmill part tmp1
		/// </summary>
		private TreadmillPart treadmillPartTMP1;
		/// <summary>
		/// The treadmill part tm p2
		/// </summary>
		private TreadmillPart treadmillPartTMP2;
		/// <summary>
		/// The v0
		/// </summary>
		Vector3? v0;
		/// <summary>
		/// The v3
		/// </summary>
		Vector3? v3;
		/// <summary>
		/// The v1
		/// </summary>
		Vector3 v1;
		/// <summary>
		/// The v2
		/// </summary>
		Vector3 v2;
		/// <summary>
		/// The catmull pos
		/// </summary>
		float catmullPos = 0f;
		/// <summary>
		/// Whether the animation is running
		/// </summary>
		private bool isStarted = false;

		/// <summary>
		/// Whether the treadmill only runs on the player's level
		/// </summary>
		public bool onPlayerLevelOnly;
		/// <summary>
		/// Set by Start and left false when no Level parent is found, so with onPlayerLevelOnly the
		/// treadmill is then never built.
		/// </summary>
		private bool isPlayer;
		public void Start()
		{
			if ( onPlayerLevelOnly )
			{
				var level = GetComponentInParent<Level>();
				if ( level )
				{
					// Searches the whole Level hierarchy, this object's own children included, for
					// an active Player component.
					if ( level.gameObject.GetComponentInChildren<Player>() )
					{
						isPlayer = true;
					}
					else
					{
						isPlayer = false;
					}
				}
			}


			// Build instantiates prefabs only while playing, so nothing is built here in the
			// editor.
			if (Application.isPlaying)
            {
				if ( !onPlayerLevelOnly || ( onPlayerLevelOnly && isPlayer ) )
				{
					Build();
					treadmillTrigger = GetComponentInChildren<TreadmillTrigger>();
					// Hands this treadmill to the first TreadmillTrigger found beneath it, if
					// there is one.
					if (treadmillTrigger) treadmillTrigger.Init(this);
					// A negative speed runs parts backwards along their segments, so the shared
					// position starts at the segment end, matching the control points Build picks
					// for that direction; a speed of zero also takes the 1 branch.
					if (AnimationSpeed > 0)
					{
						catmullPos = 0;
					}
					else
					{
						catmullPos = 1;
					}

					// DoUpdate does nothing until this flag is set.
					if (doAnimation || doWaveAnimation)
					{
						isStarted = true;
					}
				}
			}
		}


		/// <summary>
		/// Updates the treadmill animation.
		/// </summary>
		public void DoUpdate()
		{
			// DoUpdate must be called from elsewhere; each call advances by Time.fixedDeltaTime,
			// however often it is called.
			if (!isStarted || (!doAnimation && !doWaveAnimation))
			{
				return;
			}

			// An empty list means Build found fewer than two curve points.
			if (treadmillPartsList.Count == 0)
			{
				return;
			}

			if (doAnimation)
			{
				// Example: AnimationSpeed 2 with a 0.02 s fixed step adds 0.04 per call, so a part
				// crosses its segment in 25 calls.
				catmullPos += Time.fixedDeltaTime * AnimationSpeed;
				if (catmullPos > 1)
				{
					// Forward wrap: the last object moves to the front and every other object
					// shifts one slot along. Slot data stays in place: each slot i is given
					// CopyPart from the object now after it, which is the object that used to fill
					// slot i. The spare treadmillPartTMP1 first takes the last slot's data so that
					// the former second-to-last object can receive it, and each moved object snaps
					// to its slot's startPos.
					partID = treadmillPartsList.Count - 1;
					// Repeat keeps only the fractional overshoot, so 1.03 becomes 0.03 and no
					// progress is lost on the wrap.
					catmullPos = Mathf.Repeat(catmullPos, 1);

					treadmillPartTMP1.CopyPart(treadmillPartsList[partID]);
					treadmillPartTMP2 = treadmillPartsList[partID];
					treadmillPartsList.RemoveAt(partID);
					treadmillPartsList.Insert(0, treadmillPartTMP2);
					for (int i = 0; i < partID; i++)
					{
						treadmillPartsList[i].CopyPart(treadmillPartsList[i + 1]);
						// Rigidbody parts are placed through their body and other parts through
						// their transform; the same split recurs throughout DoUpdate.
						if (treadmillPartsList[i].isRigidbody)
						{
							treadmillPartsList[i].rigidbody.position = treadmillPartsList[i].startPos;
						}
						else
						{
							treadmillPartsList[i].transform.position = treadmillPartsList[i].startPos;
						}
					}
					treadmillPartsList[partID].CopyPart(treadmillPartTMP1);
					if (treadmillPartsList[partID].isRigidbody)
					{
						treadmillPartsList[partID].rigidbody.position = treadmillPartsList[partID].startPos;
					}
					else
					{
						treadmillPartsList[partID].transform.position = treadmillPartsList[partID].startPos;
					}

					// The object that just wrapped to the front takes the next flag of the hide
					// pattern, and the index then wraps to 0 after the last entry; with "1,0",
					// parts alternate between shown and hidden.
					prefabInstance = treadmillPartsList[0].gameObject;
					if (!hideObjectArray[hideObjectIndex])
					{
						prefabInstance.SetActive(false);
					}
					else
					{
						prefabInstance.gameObject.SetActive(true);
					}

					hideObjectIndex += 1;
					if (hideObjectIndex > hideObjectArray.Length - 1)
					{
						hideObjectIndex = 0;
					}

				}
				else if (catmullPos < 0)
				{
					// Backward wrap mirrors the forward one: the first object moves to the end,
					// each slot copies from the object before it, and the objects snap to endPos
					// because they re-enter at the segment end. Repeat turns -0.03 into 0.97.
					catmullPos = Mathf.Repeat(catmullPos, 1);
					treadmillPartTMP1.CopyPart(treadmillPartsList[0]);
					treadmillPartTMP2 = treadmillPartsList[0];
					treadmillPartsList.RemoveAt(0);
					treadmillPartsList.Add(treadmillPartTMP2);
					for (int i = treadmillPartsList.Count - 1; i > 0; i--)
					{
						treadmillPartsList[i].CopyPart(treadmillPartsList[i - 1]);
						if (treadmillPartsList[i].isRigidbody)
						{
							treadmillPartsList[i].rigidbody.position = treadmillPartsList[i].endPos;
						}
						else
						{
							treadmillPartsList[i].transform.position = treadmillPartsList[i].endPos;
						}
					}
					treadmillPartsList[0].CopyPart(treadmillPartTMP1);
					if (treadmillPartsList[0].isRigidbody)
					{
						treadmillPartsList[0].rigidbody.position = treadmillPartsList[0].endPos;
					}
					else
					{
						treadmillPartsList[0].transform.position = treadmillPartsList[0].endPos;
					}
					// Here the object entering at the end is the one that takes the next hide
					// flag.
					prefabInstance = treadmillPartsList[treadmillPartsList.Count-1].gameObject;

					if (!hideObjectArray[hideObjectIndex])
					{
						prefabInstance.SetActive(false);
					}
					else
					{
						prefabInstance.gameObject.SetActive(true);
					}

					hideObjectIndex += 1;
					if (hideObjectIndex > hideObjectArray.Length - 1)
					{
						hideObjectIndex = 0;
					}
				}


				// The front part grows from scaleAtStartEnd to its prefab scale over the first
				// scaleTimeRatio of the segment. Example: with scaleTimeRatio 0.25 and catmullPos
				// 0.1, Clamp01 gives 0.4 and the factor is Vector3Map01(0.6, one,
				// scaleAtStartEnd); with scaleAtStartEnd at zero that is 0.4 times prefabScale,
				// and the part reaches full size at 0.25.
				if(treadmillPartsList[0].gameObject.activeSelf)
                {
					if (treadmillPartsList[0].isRigidbody)
					{
						treadmillPartsList[0].rigidbody.transform.localScale = Vector3.Scale(treadmillPartsList[0].prefabScale, Vector3Map01(1 - Mathf.Clamp01(catmullPos / scaleTimeRatio), Vector3.one, scaleAtStartEnd));
					}
					else
					{
						treadmillPartsList[0].transform.localScale = Vector3.Scale(treadmillPartsList[0].prefabScale, Vector3Map01(1 - Mathf.Clamp01(catmullPos / scaleTimeRatio), Vector3.one, scaleAtStartEnd));
					}
				}


				// The last part mirrors this and shrinks toward scaleAtStartEnd over the final
				// scaleTimeRatio as catmullPos nears 1.
				if (treadmillPartsList[treadmillPartsList.Count - 1].gameObject.activeSelf)
				{
					if (treadmillPartsList[treadmillPartsList.Count - 1].isRigidbody)
					{
						treadmillPartsList[treadmillPartsList.Count - 1].rigidbody.transform.localScale = Vector3.Scale(treadmillPartsList[treadmillPartsList.Count - 1].prefabScale, Vector3Map01(1 - Mathf.Clamp01((1 - catmullPos) / scaleTimeRatio), Vector3.one, scaleAtStartEnd));
					}
					else
					{
						treadmillPartsList[treadmillPartsList.Count - 1].transform.localScale = Vector3.Scale(treadmillPartsList[treadmillPartsList.Count - 1].prefabScale, Vector3Map01(1 - Mathf.Clamp01((1 - catmullPos) / scaleTimeRatio), Vector3.one, scaleAtStartEnd));
					}
				}

			}
			// Filled with one offset per part, in list order, only when the wave is on.
			newWavePos = new List<Vector3>();
			if (doWaveAnimation)
			{
				tangents = new Vector3[treadmillPartsList.Count];
				// UpdateMeshPrefab sets waveTimer to -1, so the first wave frame stores the level
				// time and elapsed wave time is counted from there.
				if (waveTimer < 0)
				{
					waveTimer = Time.timeSinceLevelLoad;
				}


				// The local spawnLength is this part's distance along the curve, while the field
				// of the same name adds up the spacings of the parts before it. spawnLengths[0] is
				// 0, so the first part sits at the start. While animating, only the fraction
				// catmullPos of the part's own spacing is added, so the wave phase slides along
				// with the part.
				float spawnLength = 0;
				this.spawnLength = 0;
				for (int i = 0; i < treadmillPartsList.Count; i++)
				{
					if (doAnimation)
					{
						spawnLength = this.spawnLength + spawnLengths[i] * catmullPos;
					}
					else
					{
						spawnLength = this.spawnLength + spawnLengths[i];
					}

					tangents[i] = treadmillPartsList[i].GetTangent(catmullPos).normalized;
					// Turns the tangent 90 degrees in the XY plane, so the wave always moves parts
					// within that plane and the tangent's z is ignored.
					perpendicular = new Vector3(tangents[i].y, -tangents[i].x, 0);

					// Within waveSmoothLength of either end, the amplitude eases in along a
					// quarter sine; splineLength * waveSmoothRatio equals waveSmoothLength as
					// UpdateMeshPrefab sets it. Example: halfway through the start zone the ratio
					// is sin(PI/4), about 0.71.
					if (spawnLength < splineLength * waveSmoothRatio)
					{
						waveLengthRatio = Mathf.Sin(spawnLength / waveSmoothLength * Mathf.PI * 0.5f);
					}
					else if (spawnLength > splineLength - waveSmoothLength)
					{
						waveLengthRatio = Mathf.Sin((1 - (spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength) * Mathf.PI * 0.5f);
					}
					else
					{
						waveLengthRatio = 1;
					}

					// The phase is treated as degrees: distance times waveLength divided by the x
					// lossy scale, plus elapsed time times waveSpeed, wrapped at 360 and converted
					// to radians. The amplitude is multiplied by that same x scale and by the edge
					// ratio.
					newWavePos.Add(perpendicular *
						(
							Mathf.Sin
							(
							((wavePos + spawnLength) * waveLength / this.transform.lossyScale.x +
							(Time.timeSinceLevelLoad - waveTimer) * waveSpeed) % 360 * Mathf.Deg2Rad
							) * waveAmplitude * this.transform.lossyScale.x * (waveLengthRatio)
						));

					this.spawnLength += spawnLengths[i];
				}



				// Rotation aims this object's up axis along the tangent, then applies the
				// inspector rotation with an extra 90 degrees about z, the part's prefabRotation
				// and this object's rotation. It reuses the tangents sampled above, so the wave
				// and the rotation agree.
				if (doRotate)
				{
					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (treadmillPartsList[i].gameObject.activeSelf)
						{
							if (treadmillPartsList[i].isRigidbody)
							{
								treadmillPartsList[i].rigidbody.MoveRotation(Quaternion.FromToRotation(this.transform.up, tangents[i])
								* Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.z + 90)) * treadmillPartsList[i].prefabRotation * this.transform.rotation);
							}
							else
							{
								treadmillPartsList[i].transform.rotation = Quaternion.FromToRotation(this.transform.up, tangents[i])
								* Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.z + 90)) * treadmillPartsList[i].prefabRotation * this.transform.rotation;
							}
						}
					}
				}

				// Offsets are added to the curve position; newWavePos is indexed like the parts
				// list, so hidden parts have an entry but are not moved.
				for (int i = 0; i < treadmillPartsList.Count; i++)
				{
					if (treadmillPartsList[i].gameObject.activeSelf)
					{
						if (treadmillPartsList[i].isRigidbody)
						{
							treadmillPartsList[i].rigidbody.MovePosition(treadmillPartsList[i].GetCurvePosition(catmullPos) + newWavePos[i]);
						}
						else
						{
							treadmillPartsList[i].transform.position = treadmillPartsList[i].GetCurvePosition(catmullPos) + newWavePos[i];
						}
					}
				}


			}
			else
			{
				// Without the wave, the tangent is sampled only for visible parts, and the
				// rotation is composed the same way as above.
				if (doRotate)
				{
					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (treadmillPartsList[i].gameObject.activeSelf)
						{
							tangent = treadmillPartsList[i].GetTangent(catmullPos).normalized;
							if (treadmillPartsList[i].isRigidbody)
							{
								treadmillPartsList[i].rigidbody.MoveRotation(Quaternion.FromToRotation(this.transform.up, tangent) * Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.z + 90)) * treadmillPartsList[i].prefabRotation * this.transform.rotation);
							}
							else
							{
								treadmillPartsList[i].transform.rotation = Quaternion.FromToRotation(this.transform.up, tangent) * Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.z + 90)) * treadmillPartsList[i].prefabRotation * this.transform.rotation;
							}
						}
					}
				}

				// Each visible part goes to its segment's point at the shared catmullPos.
				for (int i = 0; i < treadmillPartsList.Count; i++)
				{
					if (treadmillPartsList[i].gameObject.activeSelf)
					{
						if (treadmillPartsList[i].isRigidbody)
						{
							treadmillPartsList[i].rigidbody.MovePosition(treadmillPartsList[i].GetCurvePosition(catmullPos));
						}
						else
						{
							treadmillPartsList[i].transform.position = treadmillPartsList[i].GetCurvePosition(catmullPos);
						}
					}
				}
			}


		}

		/// <summary>
		/// Maps x linearly from the range [x1, x2] to [y1, y2].
		/// </summary>
		/// <returns>The mapped value.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="x1">The x1 value.</param>
		/// <param name="x2">The x2 value.</param>
		/// <param name="y1">The y1 value.</param>
		/// <param name="y2">The y2 value.</param>
		public static float Map(float x, float x1, float x2, float y1, float y2)
		{
			// Slope and intercept of the line through (x1, y1) and (x2, y2), so x1 must differ
			// from x2. Example: Map(5, 0, 10, 100, 200) gives m = 10 and c = 100, so the result is
			// 150; values outside the range extrapolate.
			var m = (y2 - y1) / (x2 - x1);
			var c = y1 - m * x1;

			return m * x + c;
		}

		/// <summary>
		/// Maps x from the range [0, 1] to [y1, y2].
		/// </summary>
		/// <returns>The mapped value.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y1">The y1 value.</param>
		/// <param name="y2">The y2 value.</param>
		public static float	Map01(float x, float y1, float y2)
		{
			// Unclamped linear interpolation: Map01(0.25, 2, 6) = 3, and x beyond [0, 1]
			// extrapolates.
			return (y2 - y1) * x + y1;
		}

		/// <summary>
		/// Maps x from the range [0, 1] to the vectors a to b.
		/// </summary>
		/// <returns>The mapped vector.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="a">The Vector3 a.</param>
		/// <param name="b">The Vector b.</param>
		public static Vector3 Vector3Map01(float x, Vector3 a, Vector3 b)
		{
			// Per-component form of Map01 with no clamping; DoUpdate passes 1 minus a clamped
			// ratio, so there the result stays between a and b.
			return new Vector3((b.x-a.x)*x+a.x,(b.y-a.y)*x+a.y,(b.z-a.z)*x+a.z);
		}

		/// <summary>
		/// Called when [destroy].
		/// </summary>
		void OnDestroy()
		{
			// Clearing isStarted makes any later DoUpdate call return at once.
			isStarted = false;
			Clear();
		}

		/// <summary>
		/// Builds this instance.
		/// </summary>
		public void Build()
		{
			// Clear resets built to false, so the block below runs on every call and each Build
			// starts after the previous parts are destroyed.
			Clear();
			if (!built)
			{
				// Entries are split by commas or, when there is no comma, by periods. Only an
				// entry that is exactly "1" marks a visible part, so "1,0,1" shows two parts out
				// of every three.
				string[] tempHideObjectString = hideObjectList.Split(char.Parse(","));
				if (tempHideObjectString.Length == 1)
				{
					tempHideObjectString = hideObjectList.Split(char.Parse("."));
				}
				hideObjectArray = new bool[tempHideObjectString.Length];

				for (int i = 0; i < tempHideObjectString.Length; i++)
				{
					if (tempHideObjectString[i] == "1")
					{
						hideObjectArray[i] = true;
					}
					else
					{
						hideObjectArray[i] = false;
					}
				}
				hideObjectIndex = 0;

				built = true;

				// The list is replaced rather than cleared, because Clear only destroys the old
				// parts' objects.
				treadmillPartsList = new List<TreadmillPart>();



				// UpdateMeshPrefab must run first, since it fills prefabIndex, spawnLengths and
				// prefabScaleList, which the loop indexes for each point; the curve receives a
				// copy of the spacings.
				UpdateMeshPrefab();
				List<Vector3> tempSplineExtract = bezierCurve.CurveExtract(new List<float>(spawnLengths), doStretch);

				// With fewer than two points no part is made and the list stays empty, which
				// DoUpdate treats as nothing to do.
				if (tempSplineExtract.Count < 2)
				{
					return;
				}

				// The field spawnLength tracks distance along the curve for the initial wave
				// offset and grows by each part's spacing at the end of every iteration.
				spawnLength = 0;
				for (int i = 0; i < tempSplineExtract.Count; i++)
				{

					if (Application.isPlaying)
					{
						prefabInstance = Instantiate(meshPrefab[prefabIndex[i]]);
					}
					// Shadow settings go to every child renderer, inactive ones included.
					tmpRenderers = prefabInstance.GetComponentsInChildren<Renderer>(true);
					for (int r = 0; r < tmpRenderers.Length; r++)
					{
						if (castShadows)
						{
							tmpRenderers[r].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
						}else
                        {
							tmpRenderers[r].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
						}
						tmpRenderers[r].receiveShadows = receiveShadows;
					}

					// Colliders are changed only for a positive mask value or a set material, and
					// trigger colliders are left untouched.
					if (((int)layerForColliders) > 0 || physicMaterialForColliders != null)
					{
						tmpColliders = prefabInstance.GetComponentsInChildren<Collider>(true);
						if (((int)layerForColliders) > 0)
						{
							for (int l = 0; l < tmpColliders.Length; l++)
							{
								if (!tmpColliders[l].isTrigger)
								{
									// ToLayer reduces the mask to a single layer index, so a mask
									// holding several layers becomes its highest one.
									tmpColliders[l].gameObject.layer = ToLayer(layerForColliders.value);
								}
							}
						}

						if (physicMaterialForColliders != null)
						{
							for (int p = 0; p < tmpColliders.Length; p++)
							{
								if (!tmpColliders[p].isTrigger)
								{
									tmpColliders[p].sharedMaterial = physicMaterialForColliders;
								}
							}
						}
					}


					// Each instance is parented first, then placed in world space at its curve
					// point and given its prefab's scale.
					prefabInstance.transform.SetParent(this.transform);
					prefabInstance.transform.position = tempSplineExtract[i];
					prefabInstance.transform.localScale = prefabScaleList[prefabIndex[i]];


					// For a negative speed the control points shift back one point (v0 = i-2, v1 =
					// i-1, v2 = i, v3 = i+1), so the segment runs from the previous point to this
					// one. A missing v1 or v3 repeats this point, and a missing v0 stays null.
					if (AnimationSpeed < 0)
					{
						//re arrange
						if (i - 2 > -1)
						{//v0
							v0 = tempSplineExtract[i - 2];
						}
						else
						{
							v0 = null;
						}

						if (i - 1 > -1)
						{//v1
							v1 = tempSplineExtract[i - 1];
						}
						else
						{
							v1 = tempSplineExtract[i];
						}

						v2 = tempSplineExtract[i];//v2

						if (i + 1 < tempSplineExtract.Count)
						{//v3
							v3 = tempSplineExtract[i + 1];
						}
						else
						{
							v3 = tempSplineExtract[i];
						}

						treadmillPartTMP1 = prefabInstance.GetComponentInChildren<TreadmillPart>(true);

					}
					else
					{
						// For a forward speed the segment starts at this point and ends at the
						// next (v0 = i-1, v1 = i, v2 = i+1, v3 = i+2). A missing v2 repeats this
						// point, and a missing v0 or v3 is null.
						if (i - 1 > -1)
						{//v0
							v0 = tempSplineExtract[i - 1];
						}
						else
						{
							v0 = null;
						}

						v1 = tempSplineExtract[i];


						if (i + 1 < tempSplineExtract.Count)
						{//v2
							v2 = tempSplineExtract[i + 1];
						}
						else
						{
							v2 = tempSplineExtract[i];
						}

						if (i + 2 < tempSplineExtract.Count)
						{//v3
							v3 = tempSplineExtract[i + 2];
						}
						else
						{
							v3 = null;
						}
						treadmillPartTMP1 = prefabInstance.GetComponentInChildren<TreadmillPart>(true);
					}

					// Prefabs without a TreadmillPart get one added, so every instance yields a
					// part.
					if (treadmillPartTMP1 == null)
					{
						treadmillPartTMP1 = prefabInstance.AddComponent<TreadmillPart>();
					}



					if (treadmillPartTMP1)
					{
						// Each part receives the velocity settings, its four control points, its
						// prefab's scale and the prefab's local rotation.
						treadmillPartTMP1.Init(this, velocityRatio, velocityDuration, v0, v1, v2, v3, prefabScaleList[prefabIndex[i]], meshPrefab[prefabIndex[i]].transform.localRotation);
						treadmillPartsList.Add(treadmillPartTMP1);
					}

					// The loop stops after the part for index 251 is added, so at most 252 parts
					// exist; that last part skips the rotation and wave placement below.
					if (i > 250)//performance warning and security
					{
						break;
					}


					// Parts start where their segment begins in the direction of travel, so the
					// tangent is sampled at 0 going forward and at 1 going backward.
					if (doRotate)
					{
						if (AnimationSpeed < 0)
						{
							tangent = treadmillPartsList[i].GetTangent(1).normalized;
						}
						else
						{
							tangent = treadmillPartsList[i].GetTangent(0).normalized;
						}

						prefabInstance.transform.rotation = Quaternion.FromToRotation(this.transform.up, tangent)
						* Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.z + 90))
						* treadmillPartsList[i].prefabRotation * this.transform.rotation;

						// Initial wave offset at time zero. Unlike DoUpdate, the edge ramp here is
						// linear, so a quarter of the way into the start zone gives 0.25 instead
						// of about 0.38.
						if (doWaveAnimation)
						{
							perpendicular = new Vector3(tangent.y, -tangent.x, 0);

							if (spawnLength < splineLength * waveSmoothRatio)
							{
								waveLengthRatio = spawnLength / waveSmoothLength;
							}
							else if (spawnLength > splineLength - waveSmoothLength)
							{
								waveLengthRatio = 1 - (spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength;
							}
							else
							{
								waveLengthRatio = 1f;
							}

							prefabInstance.transform.position +=
										perpendicular *
											(
												Mathf.Sin
												(
													((wavePos + spawnLength) * waveLength / this.transform.lossyScale.x +
													0 * waveSpeed) % 360 * Mathf.Deg2Rad
												) * this.transform.lossyScale.x * waveAmplitude * waveLengthRatio
											);
						}
					}
					else
					{
						// Without doRotate the orientation is fixed: the inspector rotation
						// without the 90 degree z offset, then the prefab's local rotation and
						// this object's rotation.
						prefabInstance.transform.rotation = Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.z)) * meshPrefab[prefabIndex[i]].transform.localRotation * this.transform.rotation;

						if (doWaveAnimation)
						{
							// Here the wave direction always comes from the tangent at the segment
							// end, whatever the sign of the speed.
							tangent = treadmillPartsList[i].GetTangent(1).normalized;
							perpendicular = new Vector3(tangent.y, -tangent.x, 0);

							if (spawnLength < splineLength * waveSmoothRatio)
							{
								waveLengthRatio = spawnLength / waveSmoothLength;
							}
							else if (spawnLength > splineLength - waveSmoothLength)
							{
								waveLengthRatio = 1 - (spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength;
							}
							else
							{
								waveLengthRatio = 1;
							}

							prefabInstance.transform.position +=
								perpendicular *
									(
										Mathf.Sin
										(
											((wavePos + spawnLength) * waveLength / this.transform.lossyScale.x +
											0 * waveSpeed) % 360 * Mathf.Deg2Rad
										) * this.transform.lossyScale.x * waveAmplitude  * waveLengthRatio
									);
						}
					}

					// Adds this part's spacing to the running distance; spawnLengths and the curve
					// points share the same index.
					spawnLength += spawnLengths[i];
				}

				// One end part leaves the list and is kept in treadmillPartTMP1 as the spare
				// DoUpdate uses while shifting slots: the last part going forward, the first going
				// backward. It is shown at the start or end point if asked, and hidden otherwise.
				if(doAnimation && treadmillPartsList.Count>0)
                {
					if (AnimationSpeed < 0)
					{
						prefabInstance = treadmillPartsList[0].gameObject;
						treadmillPartTMP1 = treadmillPartsList[0];
						treadmillPartsList.RemoveAt(0);

						prefabInstance.SetActive(true);

						// For a backward run the start is the last curve point, so the positions
						// are the reverse of the forward case.
						if (showUnusedPartAtStart)
						{
							prefabInstance.transform.position = tempSplineExtract[tempSplineExtract.Count - 1];
						}
						else if (showUnusedPartAtEnd)
						{
							prefabInstance.transform.position = tempSplineExtract[0];
						}
						else
						{
							prefabInstance.SetActive(false);
						}

						// Going backward, parts enter at the end of the list, so the pattern is
						// laid from first to last and the next flag continues with the part
						// DoUpdate brings in there.
						for (int i = 0; i < treadmillPartsList.Count; i++)
						{
							if (!hideObjectArray[hideObjectIndex])
							{
								treadmillPartsList[i].gameObject.SetActive(false);
							}
							else
							{
								treadmillPartsList[i].gameObject.SetActive(true);
							}
							hideObjectIndex += 1;
							if (hideObjectIndex > hideObjectArray.Length - 1)
							{
								hideObjectIndex = 0;
							}
						}
					}
					else
					{
						prefabInstance = treadmillPartsList[treadmillPartsList.Count - 1].gameObject;
						treadmillPartTMP1 = treadmillPartsList[treadmillPartsList.Count - 1];
						treadmillPartsList.RemoveAt(treadmillPartsList.Count - 1);

						prefabInstance.SetActive(true);

						if (showUnusedPartAtStart)
						{
							prefabInstance.transform.position = tempSplineExtract[0];
						}
						else if (showUnusedPartAtEnd)
						{
							prefabInstance.transform.position = tempSplineExtract[tempSplineExtract.Count - 1];
						}
						else
						{
							prefabInstance.SetActive(false);
						}

						// Going forward, parts enter at the front, so the pattern is laid from the
						// last part down to the first and the next flag continues with the part
						// DoUpdate brings in at index 0.
						for (int i = treadmillPartsList.Count - 1; i > -1; i--)
						{
							if (!hideObjectArray[hideObjectIndex])
							{
								treadmillPartsList[i].gameObject.SetActive(false);
							}
							else
							{
								treadmillPartsList[i].gameObject.SetActive(true);
							}
							hideObjectIndex += 1;
							if (hideObjectIndex > hideObjectArray.Length - 1)
							{
								hideObjectIndex = 0;
							}
						}
					}
				}
				else if(!doAnimation && treadmillPartsList.Count>0)
                {
					// A static belt applies the pattern in list order and sets no spare aside.
					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (!hideObjectArray[hideObjectIndex])
						{
							treadmillPartsList[i].gameObject.SetActive(false);
						}
						else
						{
							treadmillPartsList[i].gameObject.SetActive(true);
						}
						hideObjectIndex += 1;
						if (hideObjectIndex > hideObjectArray.Length - 1)
						{
							hideObjectIndex = 0;
						}
					}
				}
			}


		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			// Part objects are destroyed but the list keeps its entries until Build replaces it.
			// When animating, the spare treadmillPartTMP1 is outside the list, so it is destroyed
			// separately.
			built = false;

			if (treadmillPartsList != null)
			{
				if (treadmillPartsList.Count > 0)
				{
					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (treadmillPartsList[i] != null)
						{
							Destroy(treadmillPartsList[i].gameObject);
						}
					}
				}
			}
			if (treadmillPartTMP1 != null)
			{
				Destroy(treadmillPartTMP1.gameObject);
			}
		}

		/// <summary>
		/// Updates the mesh prefab.
		/// </summary>
		public void UpdateMeshPrefab()
		{
			// Rebuilds every per-prefab and per-slot list from scratch. spawnLengths starts with
			// 0, so the first slot has no spacing before it and the list stays as long as
			// prefabIndex.
			prefabIndex = new List<int>();
			lengths = new List<float>();
			spawnLengths = new List<float>();

			splineLength = 0;
			spawnLengths.Add(0f);
			if (meshPrefab == null)
			{
				meshPrefab = new List<GameObject>();
			}
		
			prefabScaleList = new List<Vector3>();
			rotationList = new List<Vector3>();
			rendererBoundList = new List<Vector3>();

			// Without a curve, the lists keep their reset values.
			if (bezierCurve != null)
			{
				splineLength = bezierCurve.GetCurveLength();
				// The length over which wave amplitude eases in and out at each end; the -1 timer
				// makes DoUpdate restart the wave clock.
				waveSmoothLength = splineLength * waveSmoothRatio;
				waveTimer = -1;
			}
			else
			{
				return;
			}

			if (meshPrefab.Count > 0)
			{
				int i = 0;
				// Null entries are removed from the serialized list itself, shifting later entries
				// down.
				while (i < meshPrefab.Count)
				{
					if (meshPrefab[i] == null)
					{
						meshPrefab.RemoveAt(i);
					}
					else
					{
						i++;
					}
				}

				if (meshPrefab.Count > 0)
				{
					i = 0;
					for (; i < meshPrefab.Count; i++)
					{
						// A set UseThisRendererBounds gives every prefab the same bounds.
						if (UseThisRendererBounds != null)
						{
							renderer = UseThisRendererBounds.GetComponentInChildren<Renderer>(true);
						}
						else
						{
							renderer = meshPrefab[i].GetComponentInChildren<Renderer>(true);
						}

						if (renderer != null)
						{
							// Slot length in world units: renderer width times scale.x plus
							// spawnDist, all times the x lossy scale. Example: width 2, scale.x 1,
							// spawnDist 0.5 and lossy scale 1 give 2.5. A prefab with no renderer
							// counts as width 1.
							lengths.Add((((renderer.bounds.size.x * scale.x) + spawnDist)) * this.transform.lossyScale.x);
							rendererBoundList.Add(renderer.bounds.size);
						}
						else
						{
							lengths.Add((1 * scale.x + spawnDist) * this.transform.lossyScale.x);
							rendererBoundList.Add(Vector3.one);
						}

						prefabScaleList.Add(new Vector3(scale.x * meshPrefab[i].transform.localScale.x, scale.y * meshPrefab[i].transform.localScale.y, scale.z * meshPrefab[i].transform.localScale.z));
					}
				}
			}

			if (meshPrefab.Count > 0)
			{
				if (bezierCurve.bezierNodes.Length != 0)
				{
					// Seeding Unity's global random state from the rounded squared distance
					// between the first and last nodes makes RANDOM picks repeat for the same
					// curve end points.
					UnityEngine.Random.seed = (int)Mathf.Abs(Mathf.Round((bezierCurve.bezierNodes[0].transform.position - bezierCurve.bezierNodes[bezierCurve.bezierNodes.Length - 1].transform.position).sqrMagnitude));
				}
				
				yoyoDirect = true;
				// GetPrefabIndex(-1) yields 0 for ORDER, YOYO and STARTEND; RANDOM then draws a
				// second time here.
				int tempPrefabIndex = -1;
				tempPrefabIndex = GetPrefabIndex(tempPrefabIndex);
				if (prefabMode == Spline.PREFAB_MODE.RANDOM)
				{
					tempPrefabIndex = UnityEngine.Random.Range(0, meshPrefab.Count);
				}

				prefabIndex.Add(tempPrefabIndex);
				currentLength = 0;
				// The running length starts at the first slot's centre, half its length; a
				// negative spawnDist replaces that with its absolute value.
				currentLength += (lengths[tempPrefabIndex] * 0.5f);

				int oldIndex = tempPrefabIndex;
				if (spawnDist < 0)
				{
					currentLength = Mathf.Abs(spawnDist);
				}

				float tmpLength = splineLength;
				bool doing = true;
				int repeats = 500;
				// Adds slots until the running length would pass the curve length, for at most 500
				// tries; centre spacing is half the previous slot plus half the next. Example:
				// slots 2.5 long on a curve of 10 give running lengths 1.25, 3.75, 6.25 and 8.75,
				// and 11.25 stops the loop, leaving four slots with spacings 0, 2.5, 2.5, 2.5.
				while (doing && repeats > 0)
				{
					repeats--;

					tempPrefabIndex = GetPrefabIndex(tempPrefabIndex);

					currentLength += lengths[tempPrefabIndex];

					if (currentLength < tmpLength)
					{
						spawnLengths.Add((lengths[tempPrefabIndex] * 0.5f + lengths[oldIndex] * 0.5f));
						prefabIndex.Add(tempPrefabIndex);
					}
					else
					{
						doing = false;

						// STARTEND forces the final slot to the last prefab.
						if (prefabMode == Spline.PREFAB_MODE.STARTEND && prefabIndex.Count > 0)
						{
							prefabIndex[prefabIndex.Count - 1] = (meshPrefab.Count - 1);
						}

						break;
					}

					oldIndex = tempPrefabIndex;
				}

				if (doStretch && spawnLengths.Count > 1)
				{
					// Stretch spreads the leftover length over the spacings after the first. In
					// the example above, 10 - (11.25 - 2.5) = 1.25, split over 3 spacings, adds
					// about 0.417 to each.
					float dist = tmpLength - (currentLength - lengths[tempPrefabIndex]);
					int total = Mathf.Max(1, spawnLengths.Count - 1);
					float add = dist / total;
					for (int i = 0; i < total;i++)
					{
						if(i+1 < spawnLengths.Count)
						{
							spawnLengths[i + 1] += add;
						}
					}
				}
			}


		}

		/// <summary>
		/// Gets the prefab rotation.
		/// </summary>
		/// <returns>The prefab rotation.</returns>
		/// <param name="start">The start Vector3.</param>
		/// <param name="end">The end Vector3.</param>
		private Vector3 GetPrefabRotation(Vector3 start, Vector3 end)
		{

			return Vector3.zero;
		}
		

		/// <summary>
		/// Gets the prefab index.
		/// </summary>
		/// <returns>The prefab index.</returns>
		/// <param name="index">The index.</param>
		int GetPrefabIndex(int index)
		{
			// Next prefab index from the current one. ORDER cycles from 0 to n-1, and YOYO bounces
			// (0,1,2,1,0,1,2 for three prefabs, always 0 for one). RANDOM ignores the input, and
			// STARTEND gives 0 for the first slot and 1 afterwards, or 0 with a single prefab.
			switch (prefabMode)
			{
				case Spline.PREFAB_MODE.ORDER:
					index += 1;
					if (index >= meshPrefab.Count)
					{
						index = 0;
					}
					break;
				case Spline.PREFAB_MODE.YOYO:
					if (yoyoDirect)
					{
						index += 1;
						if (index > meshPrefab.Count - 1)
						{
							index = Mathf.Clamp(meshPrefab.Count - 2, 0, meshPrefab.Count - 1);
							yoyoDirect = false;
						}
					}
					else
					{
						index -= 1;
						if (index < 0)
						{
							index = Mathf.Clamp(1, 0, meshPrefab.Count - 1);
							yoyoDirect = true;
						}
					}
					break;
				case Spline.PREFAB_MODE.RANDOM:
					index = UnityEngine.Random.Range(0, meshPrefab.Count);
					break;
				case Spline.PREFAB_MODE.STARTEND:
					if (prefabIndex.Count > 0)
					{
						index = Mathf.Clamp(1, 0, meshPrefab.Count - 1);
					}
					else
					{
						index = 0;
					}
					break;
			}
			return index;
		}


		/// <summary>
		/// Converts to layer.
		/// </summary>
		/// <returns>The to layer.</returns>
		/// <param name="bitmask">The bitmask.</param>
		public int ToLayer(int bitmask)
		{
			// Returns the index of the highest set bit: 256 (layer 8 alone) gives 8, 0 or 1 gives
			// 0, and a negative mask, which has bit 31 set, gives 31 without looping.
			int result = bitmask > -1 ? 0 : 31;
			while (bitmask > 1)
			{
				bitmask = bitmask >> 1;
				result++;
			}
			return result;
		}




		#region tmp works
		/// <summary>
		/// The prefab rot
		/// </summary>
		Vector3 prefabRot;
		/// <summary>
		/// The tmp renderers
		/// </summary>
		private Renderer[] tmpRenderers = null;
		/// <summary>
		/// The tmp colliders
		/// </summary>
		private Collider[] tmpColliders = null;
		/// <summary>
		/// The part identifier
		/// </summary>
		private int partID = 0;
		/// <summary>
		/// The treadmill trigger
		/// </summary>
		private TreadmillTrigger treadmillTrigger;
		/// <summary>
		/// The spawn length
		/// </summary>
		private float spawnLength = 0;
		/// <summary>
		/// The tangent
		/// </summary>
		private Vector3 tangent;
		/// <summary>
		/// The tangents
		/// </summary>
		private Vector3[] tangents;
		/// <summary>
		/// The perpendicular
		/// </summary>
		private Vector3 perpendicular;
		#endregion
	}




}
