/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using DG.Tweening;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    public class BundleVisual : MonoBehaviour
    {
    }
}
