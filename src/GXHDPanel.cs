/*
 * Reward popup that offers an ad. Show opens it, restarts the close countdown and remembers the ad
 * placement. The open button plays that ad; on success it sets the cash captured at click time and
 * opens the gift panel. Closing plays a follow-up ad with no callback and fires the pending
 * win-animation callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdatec;
using Obdatec.Extend;


public class GXHDPanel : MonoBehaviour
{
    public Button mCloseButton;
    public Button mKaiButton;
    private string mAdName;
    private float currentCash;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Show(string adName)
    {
        this.gameObject.SetActive(true);
        mKaiButton.gameObject.SetActive(true);
        mCloseButton.GetComponent<CloseButton>().ShowClose();
        mAdName = adName;

    }

    public void OnClickKaiButton()
    {
        mKaiButton.gameObject.SetActive(false);
        // Captured before the ad starts, so CallBack sets the value seen at click time.
        currentCash = Singleton<TXModel>.Instance.GetHbCashNum();
        MonoSingleton<ADManager, ADBase>.Instance.OpenAd(mAdName, CallBack);
    }

    void CallBack(bool isTrue)
    {
        if(!isTrue)
        {
            mKaiButton.gameObject.SetActive(true);
            return;
        }

        Singleton<TXModel>.Instance.SetCash(currentCash);
        this.gameObject.SetActive(false);
        SingletonMonoBehaviour<TXController>.Instance.ShowGiftPanel(currentCash);
    }

    public void OnClickCloseButton()
    {
        this.gameObject.SetActive(false);

        string adname = "extra_win";
        if(this.mAdName =="box_mfzs")
        {
            adname = "extra_win";
        }
        else
        {
            adname = "activity_win";
        }
        MonoSingleton<ADManager, ADBase>.Instance.OpenAd(adname, null);

        // Cleared after invoking so that a later close does not run it again.
        TXController.WinAnimationDone?.Invoke();
        TXController.WinAnimationDone = null;
    }

}
