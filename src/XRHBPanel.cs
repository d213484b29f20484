/*
 * One-time panel: once either button has been pressed, a stored flag keeps Show from opening it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class XRHBPanel : MonoBehaviour
{
    public Button mCloseButton;
    public Button mKaiButton;

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void Show()
    { 
        if (PlayerPrefs.GetInt("XRHBPanelOpen", 0) == 1) {
            return;
        }

        gameObject.SetActive(true);

        mCloseButton.GetComponent<CloseButton>().ShowClose();
    }

    public void OnClickKaiButton()
    {
        PlayerPrefs.SetInt("XRHBPanelOpen", 1);

        // SetCash adds 66 to the existing balance and fires CashEvent before the gift panel shows
        // the same amount.
        Singleton<TXModel>.Instance.SetCash(66);

        gameObject.SetActive(false);

        TXController.Instance.ShowGiftPanel(66);
    }

    public void OnClickCloseButton()
    {
        PlayerPrefs.SetInt("XRHBPanelOpen", 1);
        gameObject.SetActive(false);
    }
}
