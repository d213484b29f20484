/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace TalroDor.Internal
{
    public class CanvasLevelSelection : MonoBehaviour
    {
    }
}
