/*
 * A WebClient that gives every request one timeout in milliseconds: the wait for the response and,
 * for HTTP requests, each read or write of the stream.
 */
using System;
using System.Net;

/// <summary>
/// 带超时的WebClient（毫秒），DownloadHelper用它下载资源文件
/// </summary>
public class WebDownload : WebClient
{
    private int timeout;

    public WebDownload(int timeout)
    {
        this.timeout = timeout;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        WebRequest request = base.GetWebRequest(address);
        if (request != null)
        {
            // 连接超时与读写超时
            request.Timeout = timeout;
            HttpWebRequest httpRequest = request as HttpWebRequest;
            // Requests that are not HTTP get only the general Timeout.
            if (httpRequest != null)
            {
                httpRequest.ReadWriteTimeout = timeout;
            }
        }
        return request;
    }
}
