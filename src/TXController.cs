/*
 * Scene-wide singleton that opens the gift, XRHB, GXHD and TX panels and keeps the TX button and
 * its cash label current. Start requests server data through HongbaoData, writes the stored
 * balance to the label, and subscribes to game, start-button and TXModel.CashEvent events, so
 * later balance changes refresh the label without polling. Most show methods return early unless
 * TXModel.HbSwitch passes, and those for the TX panel or button also need TxSwitch.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.DrawClimber;
using Obdatec.Extend;
using TalroDor.Internal.UI;
using System;

public class TXController : SingletonMonoBehaviour<TXController> {

    public GameObject mGiftBagPanel;
    public GameObject mXRHBPanel;
    public GameObject mGXHDPanel;
    public GameObject mTxPanel;
    public GameObject mTxButton;

    public static Action WinAnimationDone;  //得分动画播放结束

    public const bool IsTest = false;

    void Start ()
    {
        GetTXData();
        SetCashText(TXModel.GetCash()); 
        // On each GameManagerStart the TX button is refreshed first, then the XRHB panel is
        // offered, in subscription order.
        GameManager.GameManagerStart += ShowTxButton;  
        GameManager.GameManagerStart += ShowXRHBPanel;
        UIButtonStart.UIButtonStartClick += HideTXButton;
        TXModel.CashEvent += SetCashText;
    }

    public void GetTXData()
    {
        HongbaoData.SendAmountToServer();
        HongbaoData.SendTixianConfigRequest(null);
    }

    public void ShowTXPanel()
    {
        if (!Singleton<TXModel>.Instance.HbSwitch())
        {
            return;
        }

        if (!Singleton<TXModel>.Instance.TxSwitch())
        {
            return;
        }

        mTxPanel.SetActive(true);
    }
     
	public void ShowXRHBPanel()
    {
        if (!Singleton<TXModel>.Instance.HbSwitch())
        {
            return;
        }

        mXRHBPanel.GetComponent<XRHBPanel>().Show();
    }

    public void ShowGXHDPanel(string adName)
    {
        // Ad readiness is checked before the switch, and the same name is passed on to
        // GXHDPanel.Show.
        if (!MonoSingleton<Obdatec.ADManager, Obdatec.ADBase>.Instance.IsAdReady(adName))
        {
            return;
        }

        if (!Singleton<TXModel>.Instance.HbSwitch())
        {
            return;
        }

        mGXHDPanel.GetComponent<GXHDPanel>().Show(adName);
    }

    public void ShowGiftPanel(float cashNum)
    {
        mGiftBagPanel.GetComponent<GiftBagPanel>().Show(cashNum);
    }

    public void ShowTxButton()
    {
        // The button is hidden first, so it stays hidden when either switch fails; only when both
        // pass is it shown again with clicks re-enabled.
        mTxButton.SetActive(false);

        if (!Singleton<TXModel>.Instance.HbSwitch()) {
            return;
        }

        if (!Singleton<TXModel>.Instance.TxSwitch())
        {
            return;
        }

        mTxButton.SetActive(true);
        mTxButton.GetComponentInChildren<Button>().enabled = true;
    }

    public void HideTXButton()
    {
        if (!Singleton<TXModel>.Instance.HbSwitch())
        {
            return;
        }

        if (!Singleton<TXModel>.Instance.TxSwitch())
        {
            return;
        }

        // This only disables clicks; when either switch fails, the button is left as ShowTxButton
        // set it.
        mTxButton.GetComponentInChildren<Button>().enabled = false;
    }

    public void SetCashText(float cash)
    {
        // Inactive children are searched too, and the format always gives two decimals, e.g. 5
        // becomes "5.00".
        mTxButton.GetComponentInChildren<Text>(true).text = cash.ToString("#0.00");
    }
    

    public bool GetIsNewPlayerForHongbao()
    {
        // This is true until SetIsNewPlayerForHongbao stores the key; only the key's presence is
        // checked, not its value.
        return !PlayerPrefs.HasKey("IsNewPlayerForHongbao");
    }

    public void SetIsNewPlayerForHongbao()
    {
        PlayerPrefs.SetInt("IsNewPlayerForHongbao", 1);
        PlayerPrefs.Save();
    }

}
