/*
 * Holds the red-packet data fetched from the server in static fields and wraps each server call.
 * Each Send method fills a request and passes it to HongbaoSender.SendToServer. On success it
 * copies the reply into tixianConfigs, tixianRecords, descUrl or the local cash balance; failures
 * are logged or passed to optional callbacks. GetSpecialHongbaoConf reads tixianConfigs, so it
 * returns 0 until SendTixianConfigRequest has succeeded.
 */
using System.Collections.Generic;
using UnityEngine;
using Obdatec;
using Obdatec.Extend;

/// <summary>
/// Serializable so that JsonUtility can fill it; openid and accesstoken are the values
/// SendTixianToServer sends and signs.
/// </summary>
[System.Serializable]
public class WechatUserInfo
{
    public string openid;
    public string accesstoken;
    public string nickname;
    public string headimgUrl;
    public int sex;
}

public class HongbaoData
{
    public const int UnlockTankId = 5;

    #region 数据成员

    /// <summary>
    /// 额外奖励红包配置
    /// </summary>
    /// <returns></returns>
    public static float GetSpecialHongbaoConf()
    {
        foreach (var item in tixianConfigs)
        {
            // Returns the first uncompleted special entry in server order. Marking that entry
            // complete after a withdrawal makes later calls move on or return 0.
            if (item.type == (int)TixinaType.Type_Special && !item.isComplete)
            {
                return item.amount;
            }
        }
        return 0;
    }

    /// <summary>
    /// 红包额度数据
    /// </summary>
    public static System.Collections.Generic.List<TixianConfigActivity> tixianConfigs = new System.Collections.Generic.List<TixianConfigActivity>();
    /// <summary>
    /// 历史记录数据
    /// </summary>
    public static System.Collections.Generic.List<TixianHistory> tixianRecords = new System.Collections.Generic.List<TixianHistory>();


    /// <summary>
    /// 提现协议URL
    /// </summary>
    public static string descUrl = "";


    #endregion


    #region 功能函数
    // 是否已经提交过金币数据
    static bool haveSendAmount = false;
    /// <summary>
    /// 提交游戏里金额到服务器
    /// </summary>
    public static void SendAmountToServer()
    {
        // The flag is set only in the success callback, so a failed submit can be retried, while a
        // successful one is sent once per run.
        if (haveSendAmount)
        {
            return;
        }

        AmountRequest request = new AmountRequest();
        // The stored float is scaled by 100 and truncated, so 1.239 becomes 123; the reply's
        // balance is later divided back by 100.
        request.redBalance = (int)(PlayerPrefs.GetFloat("Cash")*100f);
        request.videoNums = Singleton<TXModel>.Instance.GetVidoPlayNum();

        HongbaoSender.SendToServer<AmountRequest, AmountResponse>(request, (AmountResponse response) =>
        {
            Debug.Log("==========================  红包版本提交数量  " + request.redBalance);
            // Only a lower server balance overrides the local one: the stored Cash pref is zeroed,
            // then SetCash receives the server value, so 80 becomes 0.8.
            if (response.redBalance < request.redBalance)
            {
                PlayerPrefs.SetFloat("Cash", 0);
                Singleton<TXModel>.Instance.SetCash(response.redBalance/100f);
            }
            haveSendAmount = true;
        }, (AmountResponse response) =>
        {
            Debug.Log("==========================  红包版本提交数量  失败  " + response.ToString());
        });
    }

    /// <summary>
    /// 达成目标
    /// </summary>
    /// <param name="callbackDone"></param>
    public static void SendReachGoalEventRequest(System.Action callbackDone = null)
    {
        SendEventRequest(EventRequest.EVT_REACH_GOAL, "", callbackDone);
    }

    /// <summary>
    /// 微信登录事件
    /// </summary>
    /// <param name="callbackDone"></param>
    public static void SendWxLoginEventRequest(bool isSucc, System.Action callbackDone = null)
    {
        SendEventRequest(EventRequest.EVT_WX_LOGIN, isSucc ? EventRequest.EVT_VALUE_SUCCESS : EventRequest.EVT_VALUE_FAIL, callbackDone);
    }

    /// <summary>
    /// 发送事件请求
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="eventValue"></param>
    /// <param name="callbackDone"></param>
    public static void SendEventRequest(string eventId, string eventValue, System.Action callbackDone = null)
    {
        EventRequest request = new EventRequest();
        request.eventId = eventId;
        request.eventValue = eventValue;

        HongbaoSender.SendToServer<EventRequest, EventResponse>(request, (EventResponse response) =>
        {
            // callbackDone fires only on success; failures are logged and not reported to the
            // caller.
            callbackDone?.Invoke();
        }, (EventResponse response) =>
        {
            Debug.Log("发送事件请求数据失败");
        });
    }

    /// <summary>
    /// 从服务器取得提现配置
    /// </summary>
    public static void SendTixianConfigRequest(System.Action<bool> callbackDone = null)
    {
        TixianConfigRequest request = new TixianConfigRequest();
        // The new-player flag is sent and signed, and SetIsNewPlayerForHongbao is called after a
        // successful reply.
        request.isNewUser = TXController.Instance.GetIsNewPlayerForHongbao();

        Debug.Log("====================  请求提现配置   " + request.url);
        HongbaoSender.SendToServer<TixianConfigRequest, TixianConfigResponse>(
            request, (TixianConfigResponse response) =>
        {
            descUrl = response.data.descriptionUrl;
            // Each successful reply replaces both lists and the description URL wholesale rather
            // than merging them.
            tixianConfigs.Clear();
            tixianConfigs.AddRange(response.data.withdrawActivity);
            tixianRecords.Clear();
            tixianRecords.AddRange(response.data.withdrawHistory);
            TXController.Instance.SetIsNewPlayerForHongbao();
            callbackDone?.Invoke(true);
        }, (TixianConfigResponse response) =>
        {
            Debug.Log("请求提现配置数据失败");
            callbackDone?.Invoke(false);
        });
    }

    /// <summary>
    /// 从服务器支取红包
    /// </summary>
    public static void SendTixianToServer(WechatUserInfo user, TixianConfigActivity conf, System.Action callbackFail = null, System.Action callbackDone = null)
    {
        // A missing user fails at once with a toast, and no request is sent.
        if (user == null)
        {
            callbackFail?.Invoke();
            MonoSingleton<ToolManager, ToolBase>.Instance.ShowToast("用户信息错误");
            return;
        }

        TixianRequest request = new TixianRequest();
        // The float amount becomes the string that TixianRequest signs and sends, so 0.3 gives
        // "0.3".
        request.amount = $"{conf.amount}";
        request.type = conf.type;
        request.openid = user.openid;
        request.accessToken = user.accesstoken;

        HongbaoSender.SendToServer<TixianRequest, TixianResponse>(request, delegate(TixianResponse response)
        {
            // Marking the passed entry complete affects GetSpecialHongbaoConf when that same entry
            // is held in tixianConfigs.
            conf.isComplete = true;

            tixianRecords.Clear();
            tixianRecords.AddRange(response.withdrawHistory);

            callbackDone?.Invoke();
            MonoSingleton<ToolManager, ToolBase>.Instance.ShowToast(response.errmsg);
        }, delegate (TixianResponse response) {
            callbackFail?.Invoke();
            // After a transport failure, errmsg still holds its empty initial value.
            MonoSingleton<ToolManager, ToolBase>.Instance.ShowToast(response.errmsg);
        });
    }
    #endregion
}
