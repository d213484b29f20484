/*
 * Defines the signed JSON messages exchanged with the red-packet server and the routine that sends
 * them. Each request subclass carries the base's device identity fields and its own payload. Its
 * url is chosen by HongbaoSender.isTest and rewritten by HongbaoSender.Url, and its CalcSign
 * writes an MD5 over a fixed field order plus a key. SendToServer calls CalcSign, posts the Base64
 * of the JSON and parses the reply into the paired response type. It hands the reply to the
 * success callback only when error is 0 and the response's isSignValid accepts it.
 */
using UnityEngine;
using Obdatec;
using Obdatec.Extend;


#region HongbaoRequest

/// <summary>
/// 发给服务器端的数据
/// </summary>
public abstract class HongbaoRequest
{
    /// <summary>
    /// Field initializers run on every construction, so the core manager singleton must be ready
    /// before any request is created; these four values feed every signature.
    /// </summary>
    public string pid = MonoSingleton<CoreManager, CoreBase>.Instance.GetPrjid();
    public string lsn = MonoSingleton<CoreManager, CoreBase>.Instance.GetLsn();
    public string appid = MonoSingleton<CoreManager, CoreBase>.Instance.GetAppid();
    public string imei = MonoSingleton<CoreManager, CoreBase>.Instance.GetImei();
    /// <summary>
    /// Full endpoint address; subclasses pass it through HongbaoSender.Url so that serverUrl can
    /// replace the host.
    /// </summary>
    public abstract string url { get; }
    /// <summary>
    /// Must run before serialization so the sign field is included in the JSON; SendToServer calls
    /// it first.
    /// </summary>
    public abstract void CalcSign();
    protected const string md5Key = "YOUR_REQUEST_SIGN_KEY";
}

/// <summary>
/// 服务器端应答
/// </summary>
public abstract class HongbaoResponse<TR> where TR : HongbaoRequest
{
    /// <summary>
    /// SendToServer treats zero as success; anything else goes to the failure callback, and a
    /// transport failure sets the NetUnReachable code.
    /// </summary>
    public int error;
    public string errmsg = "";
    public string msg = "";

    /// <summary>
    /// Called only after a zero error code, with the request that was sent, so subclasses can
    /// recompute the server's signature from the request's identity fields.
    /// </summary>
    public abstract bool isSignValid(TR req);

    protected const string resMd5Key = "YOUR_RESPONSE_SIGN_KEY";
}
#endregion


public abstract class HongbaoSender
{
    /// <summary>
    /// Server address (scheme, host, port) that, when set, stands in for the one in every request's url.
    /// </summary>
    public static string serverUrl;

    public static string Url(string url)
    {
        // AbsolutePath keeps only the path of the request url and drops its host, port and query.
        // A trailing slash on serverUrl is trimmed, so the joined address has a single slash
        // before the path.
        return string.IsNullOrEmpty(serverUrl) ? url : serverUrl.TrimEnd('/') + new System.Uri(url).AbsolutePath;
    }

    /// <summary>
    /// 测试阶段
    /// </summary>
    public static bool isTest
    {
        get
        {
            // Mobile builds use the production addresses; every other platform, the editor
            // included, uses the test addresses.
            if(UnityEngine.Application.isMobilePlatform)
            {
                var ch =  MonoSingleton<CoreManager, CoreBase>.Instance.GetChannel();

                return false;

            }
            return true;
        }
    }



    public static void SendToServer<TReq, TRes>(TReq request, System.Action<TRes> act, System.Action<TRes> actFail)
        where TReq : HongbaoRequest
        where TRes : HongbaoResponse<TReq>, new()
    {
        request.CalcSign();
        string json = JsonUtility.ToJson(request);

       
        // The body is the Base64 text of the JSON, sent as that text's UTF-8 bytes, and
        // ContentLength is set from this byte count.
        json = Encoder.EncodeBase64(json);
        
        
        var bytes = System.Text.Encoding.UTF8.GetBytes(json);
       
        

        System.Net.HttpWebResponse response = null;
        bool answered = false;

        Debug.Log("SendToServer " + request.url);
        // The call is synchronous: GetRequestStream and GetResponse block the calling thread for
        // up to the 10-second timeout. Any throw along the way, including an HTTP error status,
        // lands in the catch.
        var rq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(request.url);
        rq.ContentType = "application/json";
        rq.ContentLength = bytes.Length;
        rq.Method = "POST";
        rq.Timeout = 10000;
        
        try
        {
            using (var requestStream = rq.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            Debug.Log("写入数据");
            
            response = (System.Net.HttpWebResponse)rq.GetResponse();
            Debug.Log("发送的数据接收到了响应");

            var reader = new System.IO.StreamReader(response.GetResponseStream());
            string resJson = reader.ReadToEnd();
            Debug.Log("发送的数据接收到了响应: " + resJson);

            TRes res = JsonUtility.FromJson<TRes>(resJson);

            // A nonzero error skips the signature check and goes straight to the failure callback
            // with the parsed reply.
            if (res.error == 0)
            {
                if (res.isSignValid(request))
                {
                    Debug.Log("发送的数据接收到了响应: 处理完成");
                    answered = true;
                    act?.Invoke(res);
                }
                else
                {
                    Debug.Log("发送的数据接收到了响应: 校验错误");
                    actFail?.Invoke(res);
                }
            }
            else
            {
                Debug.Log("发送的数据接收到了响应: 错误");
                actFail?.Invoke(res);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("写入数据失败"+ ex.ToString());
            Debug.Log(ex.Message);
            
            // The failure callback receives a fresh response whose error is NetUnReachable; its
            // other fields keep their initial values, such as an empty errmsg.
            TRes tRes = new TRes();
            tRes.error = (int)EServerRetCode.NetUnReachable;

            // A throw from the success callback is not a failed request.
            if (!answered)
            {
                actFail?.Invoke(tRes);
            }
        }
        finally
        {
            // The response and the request are released only when a response was obtained.
            if (response != null)
            {
                response.Close();
                rq.Abort();
            }
        }
    }
}


/// <summary>
/// 发给服务器端的数据，共享数据额数量
/// </summary>
[System.Serializable]
public class AmountRequest : HongbaoRequest
{
    public int redBalance;
    public int videoNums;
    public string sign = "";
    public override string url
    {
        get
        {
            return HongbaoSender.Url(HongbaoSender.isTest ? "http://192.168.1.250:6107/diamondtotalpoint/v4" : "https://api.example:6601/diamondtotalpoint/v4");
        }
    }

    /// <summary>
    /// Integers join as decimal text with no separator; for example, redBalance 150 and videoNums 2
    /// add "1502" before the key, so the field order must match the server's.
    /// </summary>
    public override void CalcSign()
    {
        sign = Encoder.EncodeMD5(lsn + appid + pid + imei + redBalance + videoNums + md5Key);
    }
}

/// <summary>
/// 服务器端返回的数据，共享数据额数量
/// </summary>
[System.Serializable]
class AmountResponse : HongbaoResponse<AmountRequest>
{
    public int redBalance;
    public int maxBalance;
    public string sign;

    public override bool isSignValid(AmountRequest req)
    {
        // Recomputed from the request's identity and the reply's two balances with the response
        // key; any mismatch sends the reply to the failure callback.
        return this.sign == Encoder.EncodeMD5(req.lsn + req.appid + req.pid + req.imei + this.redBalance + this.maxBalance + resMd5Key);
    }
}



/// <summary>
/// 发给服务器端的数据，提现红包
/// </summary>
[System.Serializable]
class TixianRequest : HongbaoRequest
{
    public int type;
    public string sign;

    public override string url
    {
        get
        {
            return HongbaoSender.Url(HongbaoSender.isTest ? "http://192.168.1.250:6107/redpackwithdraw/v1" : "https://api.example:6601/redpackwithdraw/v1");
        }
    }

    public override void CalcSign()
    {
        // Signs the amount text exactly as stored, so the string form set by the caller is also
        // what the server must hash.
        this.sign = Encoder.EncodeMD5(this.lsn + this.appid + this.pid + this.imei + this.openid + this.accessToken + this.amount + md5Key);
    }

    public string amount = "0";
    public string openid = "";
    public string accessToken = "";
    public string package = MonoSingleton<CoreManager, CoreBase>.Instance.GetPackageName();
}

/// <summary>
/// 服务器端返回的数据，提现历史数据
/// </summary>
[System.Serializable]
public class TixianHistory
{
    public string date;
    public string amount;
    public string desc;
}

/// <summary>
/// 服务器端返回的数据
/// </summary>
[System.Serializable]
class TixianResponse : HongbaoResponse<TixianRequest>
{
    /// <summary>
    /// 最新提现成功记录
    /// </summary>
    public TixianHistory[] withdrawHistory;
    

    public override bool isSignValid(TixianRequest req)
    {
        return true;
    }
}






/// <summary>
/// 发给服务器端的数据，提现配置
/// </summary>
[System.Serializable]
class TixianConfigRequest : HongbaoRequest
{
    public bool isNewUser;
    public string sign;

    public override string url
    {
        get
        {
            return HongbaoSender.Url(HongbaoSender.isTest ? "http://192.168.1.250:6107/redpackDraw/v1" : "https://api.example:6601/redpackDraw/v1");
        }
    }

    public override void CalcSign()
    {
        // Writes the flag as lowercase true or false instead of bool's capitalized default text,
        // and the server side must match this form.
        sign = Encoder.EncodeMD5(this.lsn + this.appid + this.pid + this.imei + 
            (isNewUser ? "true" : "false")
            + md5Key);
    }
}

/// <summary>
/// 额度配置数据
/// </summary>
[System.Serializable]
public class TixianConfigActivity
{
    /// <summary>
    /// 红包支付类别
    /// </summary>
    public int type;
    /// <summary>
    /// 红包额度
    /// </summary>
    public float amount;
    /// <summary>
    /// 红包是否已被领取 true or false
    /// </summary>
    public bool isComplete;
    public string desc;//次数描述
}

/// <summary>
/// 企业转账活动
/// </summary>
[System.Serializable]
class TixianConfigData
{
    public string timestamp;
    public int loginDays;

    public string descriptionUrl;
    /// <summary>
    /// 红包配置数据
    /// </summary>
    public TixianConfigActivity[] withdrawActivity;
    public TixianHistory[] withdrawHistory;
    public string sign;
}

/// <summary>
/// 服务器端返回的数据，提现配置
/// </summary>
[System.Serializable]
class TixianConfigResponse : HongbaoResponse<TixianConfigRequest>
{
    /// <summary>
    /// 红包数据
    /// </summary>
    public TixianConfigData data;

    public override bool isSignValid(TixianConfigRequest req)
    {
        // Checks the sign and timestamp inside data rather than top-level fields. A reply without
        // data throws here, and SendToServer's catch reports it to the failure callback as
        // NetUnReachable.
        return data.sign == Encoder.EncodeMD5(req.lsn + req.appid + req.pid + req.imei + data.timestamp + resMd5Key);
    }
}









/// <summary>
/// 发给服务器端的数据，游戏配置
/// </summary>
[System.Serializable]
class HLYXCRequest : HongbaoRequest
{
    public string sign;

    public override string url
    {
        get
        {
            // Has no test switch: the same address is used on every platform unless serverUrl
            // overrides the host.
            return HongbaoSender.Url("http://203.0.113.5:6300/gameconfig");
        }
    }

    public override void CalcSign()
    {
        sign = Encoder.EncodeMD5(this.lsn + this.appid + this.pid + this.imei + md5Key);
    }
}

[System.Serializable]
class HLYXCResponse : HongbaoResponse<HLYXCRequest>
{
    public string sign;
    /// <summary>
    /// 剩余次数
    /// </summary>
    public int getNum;

    public override bool isSignValid(HLYXCRequest req)
    {
        // getNum joins as decimal text between the identity fields and the response key.
        return sign == Encoder.EncodeMD5(req.lsn + req.appid + req.pid + req.imei + this.getNum + resMd5Key);
    }
}








/// <summary>
/// 发给服务器端的数据，特定事件的达成或执行
/// </summary>
[System.Serializable]
public class EventRequest : HongbaoRequest
{
    /// <summary>
    /// These identifiers are sent as eventId. The success and fail values pair with wxLogin, while
    /// reachGoal is sent with an empty value.
    /// </summary>
    public const string EVT_REACH_GOAL = "reachGoal";
    public const string EVT_WX_LOGIN = "wxLogin";

    public const string EVT_VALUE_SUCCESS = "success";
    public const string EVT_VALUE_FAIL = "fail";

    public string eventId = "";
    public string eventValue = "";
    public string sign = "";

    public override string url
    {
        get
        {
            return HongbaoSender.Url(HongbaoSender.isTest ? "http://192.168.1.250:6107/eventpostpoint/v1" : "https://api.example:6601/eventpostpoint/v1");
        }
    }

    public override void CalcSign()
    {
        sign = Encoder.EncodeMD5(lsn + appid + pid + imei + eventId + eventValue + md5Key);
    }
}

/// <summary>
/// 服务器端返回的数据，特定事件的达成或执行
/// </summary>
[System.Serializable]
class EventResponse : HongbaoResponse<EventRequest>
{
    public override bool isSignValid(EventRequest req)
    {
        return true;
    }
}
