namespace TalroDor.Internal.Settings
{
    /// <summary>
    /// Settings asset reached through a static instance. SO assigns _instance at boot; INIT makes a
    /// loaded asset the instance of its type.
    /// </summary>
    public class SOSingleton<T> : SOSSingletonBase
    {
        public static T _instance;

        public static T instance => _instance;

        public override void INIT()
        {
            _instance = (T)(object)this;
        }
    }
}
