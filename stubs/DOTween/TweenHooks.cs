// Stand-in for DOTween (DG.Tweening): the frame loop's hooks (advance tweens, reset).
using DG.Tweening;
using DG.Tweening.Core;

namespace UnityEngine.StandIn
{
    internal static partial class Hooks
    {
        static partial void TweensUpdate(float deltaTime, float unscaledDeltaTime, bool isFixedStep)
        {
            TweenRunner.Update(isFixedStep ? UpdateType.Fixed : UpdateType.Normal, deltaTime, unscaledDeltaTime);
        }

        static partial void ResetTweens()
        {
            TweenRunner.Reset();
        }
    }
}
