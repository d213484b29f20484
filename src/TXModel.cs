/*
 * Singleton model that keeps the balance, a play counter and WeChat credentials in PlayerPrefs and
 * answers the two feature switches. Every balance read and write is rounded to two decimals by
 * formatting and reparsing, and each write raises the static CashEvent so listeners such as the
 * cash label refresh. The random award shrinks in steps as the balance grows, and HbSwitch turns
 * off once the balance reaches 98.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obdatec.Extend;

public class TXModel : Singleton<TXModel> {
    public List<TixianConfigActivity> ButtonInfoList = new List<TixianConfigActivity>();
    public List<TixianHistory> TXInfoList = new List<TixianHistory>();
    public string descriptionUrl;
    public string sign;
    public string Time;
    public WechatUserInfo mWechatUserInfo;

    public static event Action<float> CashEvent;   

    public void SetWXData(WechatUserInfo data)
    {
        mWechatUserInfo = data;
        PlayerPrefs.SetString("openid", data.openid);
        PlayerPrefs.SetString("accesstoken", data.accesstoken);
        PlayerPrefs.Save();
    }

    public int GetVidoPlayNum()
    {
        return PlayerPrefs.GetInt("VidoPlayNum", 0);
    }

    public void SetVidoPlayNum()
    {
        // The counter reads 0 when the key is absent, so the first call stores 1.
        int playNum = GetVidoPlayNum();
        PlayerPrefs.SetInt("VidoPlayNum", playNum+1);
    }

    /// <summary>
    /// 红包开关
    /// </summary>
    public bool HbSwitch()
    {
        int state = MonoSingleton<Obdatec.ToolManager, Obdatec.ToolBase>.Instance.GetNetState();
        Debug.Log("======================    HbSwitch " + state);
        // A network state of 0 turns the switch off regardless of balance; otherwise it is on only
        // below 98, e.g. 97.99 is on and 98.00 is off.
        if (state == 0)
        {
            return false;
        }

        return GetCash()<98;
    }

    /// <summary>
    /// 提现开关
    /// </summary>
    public bool TxSwitch()
    {
        string num = MonoSingleton<Obdatec.ToolManager, Obdatec.ToolBase>.Instance.GetAuditValue();
        Debug.Log("======================    TxSwitch "+num);
        // Only the exact string "1" enables it; any other value, including an empty string,
        // disables it.
        return num == "1";
    }

    /// <summary>
    /// 存入红包金额
    /// </summary>
    public void SetCash(float amount)
    {
        float cash = GetCash();
        // The sum is rounded before storing, e.g. 10.00 plus 5.678 is stored as 15.68, and
        // listeners receive that rounded value.
        cash = float.Parse((cash + amount).ToString("#0.00"));
        Debug.Log("存储红包金额   "+cash);
        PlayerPrefs.SetFloat("Cash", cash);

        if (CashEvent != null) {
            CashEvent(cash);
        }
    }

    /// <summary>
    /// 获取当前余额
    /// </summary>
    /// <returns></returns>
    public static float GetCash()
    {
        float cash = PlayerPrefs.GetFloat("Cash", 0);
        cash = float.Parse(cash.ToString("#0.00"));
        return cash;
    }

    /// <summary>
    /// 得到红包随机金额
    /// </summary>
    public float GetHbCashNum()
    {
        float cash = GetXlOrRwHbNum();
        // A draw of 7.456 is returned as 7.46.
        cash = float.Parse(cash.ToString("#0.00"));
        Debug.Log("获取红包金额   " + cash);
        return cash;
    }

    /// <summary>
    /// 根据当前余额得到红包金额
    /// </summary>
    public float GetXlOrRwHbNum()
    {
        float cash = GetCash();
        // Bands are half-open, so a balance of exactly 60 falls in the 0.8 to 1.5 band, not 5 to
        // 12; balances of 98 or more, or below 0, yield 0.
        if (cash >= 0 && cash < 60)
        {
            return UnityEngine.Random.Range(5f, 12f);
        }
        else if (cash >= 60 && cash < 75)
        {
            return UnityEngine.Random.Range(0.8f, 1.5f);
        }
        else if (cash >= 75 && cash < 85)
        {
            return UnityEngine.Random.Range(0.3f, 0.6f);
        }
        else if (cash >= 85 && cash < 90)
        {
            return UnityEngine.Random.Range(0.01f, 0.1f);
        }
        else if (cash >= 90 && cash < 98)
        {
            return 0.01f;
        }
        return 0;
    }

    /// <summary>
    /// 测试用 使当前余额等于自己所想要的值
    /// </summary>
    public void SetCashTest(float amount)
    { 
        // This overwrites the balance instead of adding to it as SetCash does, but rounds and
        // notifies the same way.
        float cash = float.Parse(amount.ToString("#0.00"));
        Debug.Log("存储红包金额   " + cash);
        PlayerPrefs.SetFloat("Cash", cash);

        if (CashEvent != null)
        {
            CashEvent(cash);
        }
    }
}
