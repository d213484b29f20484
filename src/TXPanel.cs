/*
 * Drives the TX panel: each enable refreshes the user ID and balance labels, marks the first
 * option selected and shows the YuansRect content for this panel. OnClickWXTX checks the balance
 * against the first config in HongbaoData.tixianConfigs and sends the request with two callbacks.
 * One restores the button after a failure; the other marks that config complete and moves the
 * selection to the second option.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdatec;
using Obdatec.Extend;

public class TXPanel : MonoBehaviour {

    public GameObject[] buttonArray;
    public GameObject mTXJL;
    public GameObject mTSJY;
    public Button mTXButton;
    public Text mCurrentCash;
    public Text mUserID;
    Vector3 oldPos = Vector3.zero;

    void Start () {
    }

    void OnEnable() {
        Show();
    }

    public void Show() {

        mUserID.text = "用户ID:"+ ToolManager.Instance.GetUserID();

        float cash = TXModel.GetCash();
        mCurrentCash.text = "当前余额:" + cash + "(元)";

        OnClickCGTXButton(buttonArray[0]);

        YuansRect.Instance.ShowYuans(PanelType.TxPanel);
    }

    void OnDisable()
    {
    }

    void SetHideActivity() {
        OnClickCGTXButton(buttonArray[1]);
    }

    void SetHUIhuaActivity()
    {
        // The first option is locked once its config is complete.
        buttonArray[0].GetComponent<Button>().interactable = false;
        OnClickCGTXButton(buttonArray[1]);
    }

    public void OnClickTXJL() {
        mTXJL.SetActive(true);
    }

    public void OnClickCGTXButton(GameObject btn) {
        // Every marker is cleared before the chosen one is set, so exactly one stays marked when
        // btn belongs to buttonArray.
        for (int i = 0; i < buttonArray.Length; i++)
        {
            SetButtonStat(buttonArray[i], false);
        }

        SetButtonStat(btn, true);
    }

    void SetButtonStat(GameObject btn, bool selected) {
        // Child index 1 of each option is its selection marker.
        btn.transform.GetChild(1).gameObject.SetActive(selected);
    }

    void SetTXButton(float amount)
    {
        mTXButton.interactable = amount == 0.3f;
    }
     
    public void OnClickWXTX() {
        TixianConfigActivity conf = HongbaoData.tixianConfigs[0];
        // A balance below the first config's amount only shows a toast; nothing is sent.
        if (TXModel.GetCash() < conf.amount) {
            ToolManager.Instance.ShowToast("提现金额不足！");
            return;
        }

        // The button stays disabled while the request is pending so it cannot be sent twice; only
        // CallBack_1 enables it again.
        mTXButton.interactable = false;
        HongbaoData.SendTixianToServer(Singleton<TXModel>.Instance.mWechatUserInfo, conf, CallBack_1, CallBack_2);
    }

    public void CallBack_1() {
        ToolManager.Instance.ShowToast("提现失败！");
        mTXButton.interactable = true;
    }

    public void CallBack_2() {
        HongbaoData.tixianConfigs[0].isComplete = true;

        if (HongbaoData.tixianConfigs[0].isComplete) {
            SetHUIhuaActivity();
        }
    }

    public void OnClickTSJY() {
        CoreManager.Instance.OpenFeedback();
    }

    public void OnClickTXSM()
    {
        CoreManager.Instance.OpenActivityWeb(HongbaoData.descUrl,"提现说明");
    }

    public void OnClickCloseButton() {
        gameObject.SetActive(false);
        YuansRect.Instance.CloseYansAd();
    }
}
