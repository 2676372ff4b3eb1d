/*
 * Wraps a WebDownload client for synchronous and asynchronous file downloads. Callers set
 * DownloadProgressChanged and DownloadFileCompleted before calling Init, which subscribes those
 * handlers to the client. LoadFileAsyn reports back only through those handlers. LoadFile blocks
 * until it finishes, creates the target folder if missing, and returns false instead of throwing
 * when the download fails.
 */
using System;
using System.Net;
using System.IO;
using System.ComponentModel;



 
public class DownloadHelper
{
    public OnFinished OnComplete;                               //完成事件
    public OnDownloadException OnLoadException;                  //发生错误回调
    public DownloadProgressChangedEventHandler DownloadProgressChanged;    //下载进度改变事件
    public AsyncCompletedEventHandler DownloadFileCompleted;     //下载文件完成事件
    private WebDownload client = new WebDownload(2000);

    #region 委托
    /// <summary>  
    /// 下载完成委托  
    /// </summary>  
    public delegate void OnFinished();
    /// <summary>  
    /// 历史记录读取异常委托  
    /// </summary>  
    public delegate void OnDownloadException(string filePath);
    #endregion

    public DownloadHelper()
    {

    }

    public void Init()
    {
        // The delegates are added as they are at the time of the call, so reassigning these fields
        // after Init does not reach the client.
        client.DownloadProgressChanged += DownloadProgressChanged;
        client.DownloadFileCompleted += DownloadFileCompleted;
    }

    public void LoadFileAsyn(string url,string path)
    {
        client.DownloadFileAsync(new Uri(url), path);
    }

    public bool LoadFile(string url,string path)
    {

        // 日志
        UnityEngine.Debug.Log( string.Format("开始更新资源：[{0}][{1}]",url,path));

        // 检查文件夹不存在则创建
        if (!Directory.Exists(Path.GetDirectoryName(path)))
        {
           Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        bool ret = true;
        try 
        {
             
            client.DownloadFile(url, path);
        } 
        catch (System.Exception)
        {
            // Any exception is logged with the address, path and folder, and is reported to the
            // caller as false.
            UnityEngine.Debug.LogError(string.Format("[文件下载失败]: [{0}][{1}][{2}]", url, path, Path.GetDirectoryName(path)));
            ret = false;
        }
        return ret;
    }
}
