using Obdatec;
using Obdatec.Extend;

/// <summary>
/// The native-ad area of the cash panels: shown under the panel named, hidden on close.
/// </summary>
public class YuansRect : SingletonMonoBehaviour<YuansRect>
{
    public void ShowYuans(PanelType type)
    {
        MonoSingleton<ADManager, ADBase>.Instance.ShowNativeAd(type.ToString());
    }

    public void CloseYansAd()
    {
        MonoSingleton<ADManager, ADBase>.Instance.HideNativeAd();
    }
}
