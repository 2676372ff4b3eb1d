/*
 * Shows one notice entry whose body is either wrapped text, an image downloaded from a URL, or an
 * image read from a local file. Init fills the title, the start time and the body, then Reset
 * sizes the background, moves the time label under the body and fits the click collider to the
 * background. Start looks up the child widgets once, guarded by bInit, and starts the URL
 * download. Init calls Start itself when needed, so it may run before Unity's own Start. A
 * finished download resizes the texture and runs Reset again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// 公告数据模块
/// </summary>
public class NoticeItem : MonoBehaviour {

    private Transform tf_Notice;
    private GameObject obj_Loading;
    private GameObject obj_FailureImage;
    private UISprite sp_Background;
    private UILabel lb_Title;
    private UILabel lb_Content;
    private UILabel lb_DataTime;
    private BoxCollider bc_Notice;
    private UITexture tx_Message;

    /// <summary>
    /// Set by the first Start call, so Unity's Start and Init's call to Start never repeat the
    /// child lookups.
    /// </summary>
    private bool bInit = false;

    /// <summary>
    /// Vertical layout gaps used by Reset: background top to body, body to time label, and time
    /// label to background bottom.
    /// </summary>
    private readonly int TopToContentSpacing    = 70;
    private readonly int ContentToTimeSpacing   = 30;
    private readonly int TimeToBottomSpacing    = 10;

    /// <summary>
    /// Filled only for URL notices. Start reads it to begin the download.
    /// </summary>
    private string imageUrl;
    /// <summary>
    /// True when the body is a text label and false when it is the texture. Reset uses it to pick
    /// which widget's height counts.
    /// </summary>
    private bool bText = true;

    public static string Name
    {
        get { return typeof(NoticeItem).Name; }
    }

    void Start ()
    {
        if (!bInit)
        {
            bInit = true;
            if (tf_Notice == null)
            {
                tf_Notice = transform;
            }
            obj_Loading         = tf_Notice.FindChild("Loading").gameObject;
            obj_FailureImage    = tf_Notice.FindChild("FailureImage").gameObject;
            sp_Background       = tf_Notice.FindChild("Background").GetComponent<UISprite>();
            lb_Title            = tf_Notice.FindChild("Title/Label").GetComponent<UILabel>();
            lb_Content          = tf_Notice.FindChild("Content").GetComponent<UILabel>();
            lb_DataTime         = tf_Notice.FindChild("StartTime").GetComponent<UILabel>();
            tx_Message          = tf_Notice.FindChild("Texture").GetComponent<UITexture>();
            bc_Notice           = tf_Notice.GetComponent<BoxCollider>();
        }
        // The download starts only if imageUrl is set when this runs. When Init runs before
        // Unity's Start, Init's own call to Start comes too early for this, so the coroutine
        // starts from Unity's Start.
        if (!string.IsNullOrEmpty(imageUrl))
        {
            StartCoroutine(SetImage(imageUrl));
        }
    }

    public void Init(CommonNotice info)
    {
        if (!bInit)
        {
            Start();
        }
        lb_Title.text   = info.sTitle;
        // Convert.ToDateTime parses with the current culture. The result is printed with the
        // localized format string named Time_Format_CN.
        DateTime startDataTime = Convert.ToDateTime(info.sStartTime);
        lb_DataTime.text = startDataTime.ToString(LanguageManager.Instance.XMLGetText("Time_Format_CN"));
        // Any type other than TEXT hides the label and shows the texture, even a type that no case
        // below handles.
        bText = info.sType == "TEXT";
        lb_Content.gameObject.SetActive(bText);
        tx_Message.gameObject.SetActive(!bText);
        switch (info.sType)
        {
            case "TEXT":
                // "@N" in the content stands for a line break and becomes CRLF.
                lb_Content.text = info.sContent.Replace("@N", "\r\n");
                break;
            case "URL":
                imageUrl        = info.sContent;
                // Reserves a 500x500 area so Reset can lay out the entry before the download.
                // SetImage later replaces this size with the real one.
                tx_Message.SetDimensions(500, 500);
                break;
            case "FILE":
                // A 30x30 placeholder texture. LoadImage replaces its size and format with the
                // decoded image. If the file is missing, the placeholder is shown as it is.
                Texture2D selectTexture = new Texture2D(30, 30, TextureFormat.Alpha8, false);
                if (File.Exists(Application.persistentDataPath + "/Notice/" + info.sContent))
                {
                    FileStream fileStream = new FileStream(Application.persistentDataPath + "/Notice/" + info.sContent, FileMode.Open, FileAccess.Read);
                    BinaryReader reader = new BinaryReader(fileStream);
                    byte[] data = reader.ReadBytes((int)fileStream.Length);
                    selectTexture.LoadImage(data);
                    reader.Close();
                    fileStream.Close();
                }
                tx_Message.mainTexture = selectTexture;
                break;
        }
        Reset();
    }

    /// <summary>
    /// Only meaningful after Init, because Reset sets this height.
    /// </summary>
    public int GetHeight()
    {
        return sp_Background.height;
    }

    /// <summary>
    /// 重置整个显示框的大小
    /// </summary>
    private void Reset()
    {
        // Example: body 100, time label 20 gives a background height of 70+100+30+20+10 = 230.
        int iHeight = TopToContentSpacing;
        if (bText)
        {
            iHeight += lb_Content.height;
        }
        else
        {
            iHeight += tx_Message.height;
        }
        iHeight += ContentToTimeSpacing;
        iHeight += lb_DataTime.height;
        iHeight += TimeToBottomSpacing;
        sp_Background.height = iHeight;

        float fHeight = 0.0f;
        fHeight -= ContentToTimeSpacing;
        if (bText)
        {
            // Treats the body's local y as its top edge. The time label goes 30 below the body's
            // bottom edge, e.g. y=-70 and height 100 give -200.
            fHeight += lb_Content.transform.localPosition.y - lb_Content.height;
        }
        else
        {
            fHeight += tx_Message.transform.localPosition.y - tx_Message.height;
        }
        Vector3 pos = lb_DataTime.transform.localPosition;
        lb_DataTime.transform.localPosition = new Vector3(pos.x, fHeight, pos.z);

        float fBGCenterY = sp_Background.transform.localPosition.y;
        // Treats the background's y as its top edge. Example: y=0, height 230 gives a collider
        // center at y=-115, the middle of the background.
        fBGCenterY -= sp_Background.height / 2f;
        bc_Notice.center    = new Vector3(0, fBGCenterY, 0);
        bc_Notice.size      = new Vector3(sp_Background.width, sp_Background.height, 0);
    }
    private IEnumerator SetImage(string url)
    {
        obj_Loading.SetActive(true);
        // The entry counts as failed when no texture is assigned after the profile-image coroutine
        // finishes.
        yield return StartCoroutine(gFunction.GetProfileImage(url, tx_Message));
        obj_Loading.SetActive(false);
        if (tx_Message.mainTexture == null)
        {
            obj_FailureImage.SetActive(true);
        }
        else
        {
            // Caps the width at 500 and keeps the aspect ratio. A 1000x600 image becomes 500x300.
            // A 400x900 image keeps both sides.
            int width = tx_Message.mainTexture.width > 500 ? 500 : tx_Message.mainTexture.width;
            int height = tx_Message.mainTexture.width > 500 ? (int)(tx_Message.mainTexture.height * (500f / tx_Message.mainTexture.width)) : tx_Message.mainTexture.height;
            tx_Message.SetDimensions(width, height);
            Reset();
        }
    }
}
