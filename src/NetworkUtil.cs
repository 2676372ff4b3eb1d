/*
 * Scene singleton that sends requests to the game server and hands the results back through
 * callbacks. WebConnect is the usual entry point: it shows the loading screen, has GetWebText
 * build the request against SERVER_URL, and turns the raw reply into a success flag plus the JSON
 * Message field. GetWebText starts the WaitForDownload coroutine, which updates an optional
 * slider, restarts a request that stalls, and passes either the text or a failure to the callback.
 * Callbacks run from coroutines on this object, so destroying it stops pending requests and clears
 * the static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using UnityEngine;
using PelroLix;

public class NetworkUtil : MonoBehaviour
{
    public static NetworkUtil Instance
    {
        get
        {
            // An instance already in the scene is reused; otherwise a new GameObject carrying this
            // component is created.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(NetworkUtil)) as NetworkUtil;
                
                if (_instance == null)  
                {
                    _instance = new GameObject("NetworkUtil").AddComponent<NetworkUtil>();
                }
            }
            
            return _instance;
        }
    }

    /// <summary>
    /// Cleared in OnDestroy, so the next access to Instance finds or creates a fresh one.
    /// </summary>
    private static NetworkUtil _instance = null;

    // 요청 통합
    private bool m_bURLType = false;

    // 現在URLのindex
    private int m_iCurrentIndex;

    // 再接続の試み回数
    private readonly int m_iConnectLimit = 100;

    private NetworkUtil() { }

    Dictionary<string, string> SetGeneralInfo(string userID)
    {
        // Both UserID and deviceGUID take the player's sUserID, and tId is a new GUID on every
        // call, so each built dictionary carries its own tId.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("UserID", PlayerModule.Instance.sUserID);
        dic.Add("deviceGUID", PlayerModule.Instance.sUserID);
        dic.Add("osType", DeviceManager.GetOSType());
        dic.Add("tId", System.Guid.NewGuid().ToString());
        dic.Add("version", PlayerModule.Instance.sVersion);
        return dic;
    }

    /// <summary>
    /// 呼出中の時だけ入力される。
    /// </summary>
    /// <param name="state"></param>
    void SetLoadingBox(bool state)
    {
        if (state)
        {            
            UISystem.Instance.ShowUI(LoadingUI.UIName);
        }
        else
        {
            UISystem.Instance.CloseUI(LoadingUI.UIName);
        }
    }

    /// <summary>
    /// sampleKey=sampleValue&aaa=bbbb
    /// using WWWForm class
    /// </summary>
    /// <param name="arg"></param>
    public void WebConnect(string url,
        Dictionary<string, string> dictionary = null,
        TWEventHandler<ResultEventArgs> eventHandler = null,
        bool showLoading = true, string userID = "", UISlider slider = null)
    {
        if (showLoading)
        {
            SetLoadingBox(true);
        }

        GetWebText(url, dictionary, new TWEventHandler<WWWProgressEventArgs>(
            (arg, obj) =>
            {
                // The loading screen is closed on every reply, including requests made with
                // showLoading false.
                SetLoadingBox(false);
                if (arg.IsDone)
                {
                    if (Application.isEditor && GameDataManager.DEBUG_MODE) 
                        Debug.Log(arg.UserObject);

                    // A null body, unparsable JSON or a reply without a Message field all reach
                    // the handler as ResultEventArgs(false) with a null message.
                    if (arg.UserObject == null)
                    {
                        if (eventHandler != null)
                        {
                            eventHandler(new ResultEventArgs(false), null);
                        }
                        return;
                    }

                    JSONObject json = new JSONObject(arg.UserObject.ToString());
                    JSONObject message = null;
                    if (json != null)
                        message = json.GetField("Message");

                    if (json == null || message == null)
                    {
                        if (eventHandler != null)
                        {
                            eventHandler(new ResultEventArgs(false), null);
                        }
                        return;
                    }

                    // Result is read only after Message was found, and its bool becomes the
                    // success flag; the Message object is passed as the second argument.
                    bool result = json.GetField("Result").b;
                    if (eventHandler != null)
                    {
                        eventHandler(new ResultEventArgs(result), message);
                    }
                }
                else
                {
                    if (eventHandler != null)
                    {
                        eventHandler(new ResultEventArgs(false), null);
                    }
                }
            }),
            userID, slider);
    }

    public void GetWebText(string url,
        Dictionary<string, string> arg,
        TWEventHandler<WWWProgressEventArgs> eventHandler,
        string userID, UISlider slider)
    {
        // 요청을 하나로 통합
        if (m_bURLType)
        {
            // 접속 Url를 Game Server Url를 통해서 고침.
            url = GameDataManager.Instance.SERVER_URL + url;
            
            WWWForm webArg = new WWWForm();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string strArg = string.Empty;
                
            if (arg != null)
            {
                foreach (KeyValuePair<string, string> kvp in arg)
                {
                    dic.Add(kvp.Key, kvp.Value);
                }
            }

            // With m_bURLType set, the arguments travel in the query string, each value escaped
            // and every pair followed by '&', so {"a":"1","b":"2"} gives url?a=1&b=2&. The form
            // passed on stays empty and is used only when a retry rebuilds the request.
            foreach (KeyValuePair<string, string> kvp in dic)
            {                    
                strArg += kvp.Key + "=" + WWW.EscapeURL(kvp.Value) + "&";
            }
            
            WWW www = new WWW(url + "?" + strArg);            
            Debug.Log(www.url);

            StartCoroutine(WaitForDownload(www, eventHandler, webArg, 0, slider));

        }
        else
        {
            // 접속 Url를 Game Server Url를 통해서 고침.
            url = GameDataManager.Instance.SERVER_URL + url + ".php";
            
            // Otherwise ".php" is appended to the path and the arguments are posted as form
            // fields, so a url of "Shop" becomes SERVER_URL + "Shop.php".
            WWWForm webArg = new WWWForm();
            if (arg != null)
            {
                foreach (KeyValuePair<string, string> kvp in arg)
                {
                    webArg.AddField(kvp.Key, kvp.Value);
                }
            }

            WWW www = new WWW(url, webArg);
            StartCoroutine(WaitForDownload(www, eventHandler, webArg, 0, slider));

        }

    }

    IEnumerator WaitForDownload(WWW www,
        TWEventHandler<WWWProgressEventArgs> eventHandler, WWWForm webArg, int count = 0, UISlider slider = null)
    {
        // Each pass waits 0.1 seconds, so m_iConnectLimit passes (100) amount to about ten seconds
        // before a request counts as stalled.
        int n_iReconnectCount = 0;
        while (!www.isDone)
        {
            if (slider != null)
            {                
                slider.value = www.progress;
            }

            yield return new WaitForSeconds(0.1f);

            n_iReconnectCount++;

            if (n_iReconnectCount >= m_iConnectLimit)
            {
                Debug.LogError("Connect Retry");
                // count is the number of restarts already made. Attempts run with count 0 to 3,
                // and a stall on the fourth reports failure with null text, so the worst case is
                // about forty seconds.
                if (count >= 3)
                {
                    eventHandler(new WWWProgressEventArgs(www, null), null);
                    yield break;

                }
                else
                {
                    // A restart is a new WWW to the same URL with the same form, and this
                    // coroutine ends so that only the new one reports.
                    WWW retry = new WWW(www.url, webArg);
                    www.Dispose();
                    StartCoroutine(WaitForDownload(retry, eventHandler, webArg, count + 1, slider));
                    yield break;
                }
            }
        }


        // loding bar 진행사항 100%
        if (slider != null)
        {
            slider.value = 1f;
        }

        // error
        if (!string.IsNullOrEmpty(www.error))
        {
            // A transport error is reported at once, with null text and no restart.
            Debug.LogError("Server Connect Error : " + www.error + " // " + www.url);

            eventHandler(new WWWProgressEventArgs(www, null), null);
            yield break;
        }

        if (string.IsNullOrEmpty(www.text))
        {
            // An empty body with no error starts a new attempt with count raised by one, up to the
            // same restart budget as a stall, after which failure is reported with null text.
            if (count >= 3)
            {
                eventHandler(new WWWProgressEventArgs(www, null), null);
                yield break;
            }
            StartCoroutine(WaitForDownload(new WWW(www.url, webArg), eventHandler, webArg, count + 1, slider));
            yield break;

        }

        string strJson = www.text;
        if (string.IsNullOrEmpty(strJson))
        {
            StartCoroutine(WaitForDownload(new WWW(www.url, webArg), eventHandler, webArg, count + 1, slider));

            yield break;
        }
        else
        {
            // packet 뿌림
            eventHandler(new WWWProgressEventArgs(www, strJson), null);
        }
    }

    /// <summary>
    /// 재접속.
    /// </summary>
    /// <param name="www"></param>
    /// <param name="eventHandler"></param>
    /// <param name="webArg"></param>
    void CheckRetryConnect(WWW www, TWEventHandler<WWWProgressEventArgs> eventHandler, WWWForm webArg)
    {
        // Starts a fresh attempt with count 0, so the restart budget begins again.
        var w = new WWW(www.url, webArg);
        StartCoroutine(WaitForDownload(w, eventHandler,webArg));        
    }

    /// <summary>
    /// File 다운로드
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator WaitForMultipleDownload(string url, int thisIndex, int totalCount,
        TWEventHandler<WWWMultiFileDownloadProgressEventArgs> eventHandler)
    {
        // Plain GET with no timeout or retry. After completion and a short pause, the handler
        // receives the WWW, totalCount, m_iCurrentIndex and url.
        WWW www = new WWW(url);

        while (!www.isDone)
        {            
            yield return new WaitForSeconds(0.001f);
            yield return null;
        }

        yield return new WaitForSeconds(0.01f);

        eventHandler(new WWWMultiFileDownloadProgressEventArgs(
            www, totalCount, m_iCurrentIndex, url), null);

    }

    public static void ClearInstance()
    {
        _instance = null;
    }

    public void OnDestroy()
    {
        ClearInstance();
    }
}
