// Stand-in for DOTween (DG.Tweening): enums, delegates, plug-in option structs, IDOTweenInit.
namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    /// <summary>
    /// DOTween's PathMode also has TopDown2D and Sidescroller2D.
    /// </summary>
    public enum PathMode { Ignore, Full3D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// <summary>
    /// DOTween's AxisConstraint also has W = 16.
    /// </summary>
    [System.Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }

    /// <summary>
    /// Empty here; DOTween's IDOTweenInit declares SetCapacity.
    /// </summary>
    public interface IDOTweenInit
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { }

    public struct FloatOptions : IPlugOptions
    {
        public bool snapping;
    }

    public struct VectorOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }

    public struct ColorOptions : IPlugOptions
    {
        public bool alphaOnly;
    }

    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode;
    }

    public struct PathOptions : IPlugOptions
    {
        public PathMode mode;
    }
}
