/*
 * Reports app launches, resumes after a long pause and purchases to the log server. Each report is
 * a form post whose single field "reqData" holds the JSON of a request body. The device ID and the
 * advertising ID go into the common part of every body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class NetReqCommon
{
    public string platform = "android";       //required = dont modify
    public string project = "pt2";           //required = dont modify
    public string deviceId = "test";
    public string adId = "";
    public string byEvent = "";
}

[Serializable]
public class NetReqInAppLogData
{
    public string price = "";               //required
    public string order_id = "";            //required
    public string receipt = "";             //required
}

[Serializable]
public class NetReqBody
{
    public NetReqCommon COMMON = new NetReqCommon();
}

public class NetReqBodyInAppLog
{
    public NetReqCommon COMMON = new NetReqCommon();
    public NetReqInAppLogData DATA = new NetReqInAppLogData();
}

public class GameServerLogManager : MonoBehaviour
{
    public static readonly string Url = "https://gamelog.example/collect/";
    public static string AdvertisingID;

    private void Start()
    {
        // The callback runs asynchronously, so connectGameServer waits until it has set
        // AdvertisingID; a platform with no advertising ID never calls it and reports an empty one.
        if (!Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) => {
            Debug.Log("advertisingId " + advertisingId + " " + trackingEnabled + " " + error);
            AdvertisingID = advertisingId ?? "";
        }))
        {
            AdvertisingID = "";
        }

        StartCoroutine(connectGameServer(true));

        AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID ("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY");
    }

    /// <summary>
    /// Set when the app pauses. On resume, a gap of more than 30 minutes counts as a new session
    /// and sends a "resume" report.
    /// </summary>
    private DateTime lastSessionTime = DateTime.Now;
    private void OnApplicationPause(bool pause)
    {
        if(!pause)
        {
            if((DateTime.Now - lastSessionTime).TotalMinutes > 30)
            {
                StartCoroutine(connectGameServer(false));
            }
        }
        else
        {
            lastSessionTime = DateTime.Now;
        }
    }

    IEnumerator connectGameServer(bool isAppStart)
    {
        while (AdvertisingID == null)
        {
            yield return null;
        }

        var reqBody = new NetReqBody();
        // "first" marks the launch report; "resume" marks one sent from OnApplicationPause.
        reqBody.COMMON.byEvent = isAppStart ? "first" : "resume";
        reqBody.COMMON.deviceId = SystemInfo.deviceUniqueIdentifier;
        reqBody.COMMON.adId = AdvertisingID;

        WWWForm form = new WWWForm();

        form.AddField("reqData", JsonUtility.ToJson(reqBody));
        var www = new WWW(Url, form);
        yield return www;

        // A failure is only logged; nothing retries it.
        if (!www.isDone || !string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning(www.error);
        }
    }
    public static void SendInAppLog(string order_id, string price, string receipt)
    {
        var reqBody = new NetReqBodyInAppLog();
        reqBody.COMMON.byEvent = "";
        reqBody.COMMON.deviceId = SystemInfo.deviceUniqueIdentifier;
        reqBody.COMMON.adId = AdvertisingID;

        reqBody.DATA.price = price;
        reqBody.DATA.order_id = order_id;
        reqBody.DATA.receipt = receipt;

        WWWForm form = new WWWForm();

        form.AddField("reqData", JsonUtility.ToJson(reqBody));
        // Creating the WWW starts the post to the "payment" endpoint; this static method neither
        // waits for nor reads the response.
        var www = new WWW(Url + "payment", form);
    }
}
