/*
 * The resource update check at start. CheckUpdateModule registers its callbacks and CheckUpdateState
 * calls StartUpdate: UpdateCheckNetwork gets the network reachability and answers through
 * SetUpdateFileState, Done without a network, UpdateResource otherwise. UpdateResource reads the
 * asset list from the download server, compares it with the list of what is already downloaded and
 * downloads each new or changed file through DownloadHelper (WebDownload), reporting progress through
 * UpdateResProgress. Done calls UpdateResDone(true), so the start always goes on to LoginState;
 * CheckResourceDone tells whether the server answered and every file came down.
 *
 * Server side: <resDownloadUrl>/Android/AssetsList.xml (Iphone/ on iOS) lists the files, each one at
 * <resDownloadUrl>/Android/<Name>. Downloaded files live in
 * <persistentDataPath>/sailerman/Assetbundles/, beside the local copy of the list (same format) that
 * records what is on disk, so a second start finds nothing newer:
 *   <AssetsList>
 *     <Asset Name="AB_Scene_main.unity3d" Size="1234" MD5="0123456789abcdef0123456789abcdef" />
 *   </AssetsList>
 * A file is downloaded when the local list has no entry of its name with the same MD5, or the file
 * on disk is missing or of another size. Entries the server no longer lists are deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class VersionManager
{
    public delegate void UpdateFileSchedule(object arg);

    /// <summary>
    /// Phase of the update run. SetUpdateFileState moves through it and ignores any change once
    /// Done is reached, so Done stays final until Init resets the phase to None.
    /// </summary>
    public enum UpdateFileState
    {
        None,
        CheckNetwork,
        UpdateResource,
        Done
    }

    // 资源列表中的一个文件
    private class AssetInfo
    {
        public string name;
        public long size;
        public string md5;
    }

    // 一个文件的下载状态（下载线程写，主线程读）
    private class DownloadState
    {
        /// <summary>
        /// Set either by the completion handler or by StartDownload when starting fails. The
        /// coroutine polls it with a short timeout each frame instead of blocking until the file is
        /// complete.
        /// </summary>
        public ManualResetEventSlim finished = new ManualResetEventSlim(false);
        /// <summary>
        /// Null while nothing has failed. It is written on the download thread or by the stall
        /// check, and read by the coroutine after the wait ends.
        /// </summary>
        public volatile string error;
        /// <summary>
        /// Bytes received so far. It is written and read through Interlocked because a 64-bit value
        /// is not guaranteed to be read atomically on 32-bit runtimes. The stall check watches it
        /// for change.
        /// </summary>
        public long received;
        public float progress;
    }

    private static VersionManager _instance = null;

    /// <summary>
    /// Created on first access. The constructor already loads the local list, so Init is only
    /// needed to run the check again from a reset state.
    /// </summary>
    public static VersionManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VersionManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Hooks set by the caller; each is optional and checked for null before it is called.
    /// UpdateResProgress gets the number of files to download, the one-based index of the current
    /// file and that file's fraction done.
    /// </summary>
    public UpdateFileSchedule UpdateCheckNetwork;
    public UpdateFileSchedule UpdateCheckVersion;
    public UpdateFileSchedule UpdateVersion;
    public UpdateFileSchedule UpdateRes;
    public UpdateFileSchedule UpdateCheckVerisonFail;
    public UpdateFileSchedule UpdateResDone;
    public Action<int, int, float> UpdateResProgress;

    /// <summary>
    /// 资源检测完成：连上了下载服务器，需要的文件都已下载
    /// </summary>
    public bool CheckResourceDone = false;

    // 这么久（毫秒）没有下载进度则算失败
    private const int DOWNLOAD_STALL_MS = 30000;

    // 每帧最多等待下载这么久（毫秒，一帧的时间），帧循环很快时下载也有时间完成
    private const int DOWNLOAD_FRAME_WAIT_MS = 33;

    private UpdateFileState updateFileState = UpdateFileState.None;

    // 本地已下载的文件
    private Dictionary<string, AssetInfo> localAssets;

    private VersionManager()
    {
        localAssets = ReadAssetsList(LocalListPath);
    }

    public void Init()
    {
        updateFileState = UpdateFileState.None;
        CheckResourceDone = false;
        // Re-reading the list picks up what an earlier UpdateResource run wrote to disk.
        localAssets = ReadAssetsList(LocalListPath);
    }

    /// <summary>
    /// 开始更新：先检测网络
    /// </summary>
    public void StartUpdate()
    {
        updateFileState = UpdateFileState.CheckNetwork;

        NetworkReachability reachability = Application.internetReachability;
        // When a handler is registered, it decides what comes next and must call
        // SetUpdateFileState itself. Without a handler, no network means Done at once, and any
        // reachability means the resource update.
        if (UpdateCheckNetwork != null)
        {
            UpdateCheckNetwork(reachability);
        }
        else
        {
            SetUpdateFileState(reachability == NetworkReachability.NotReachable ? UpdateFileState.Done : UpdateFileState.UpdateResource);
        }
    }

    public void SetUpdateFileState(UpdateFileState state)
    {
        // 结束后或重复设置时不再处理
        if (updateFileState == UpdateFileState.Done || updateFileState == state)
        {
            return;
        }
        updateFileState = state;

        switch (state)
        {
            case UpdateFileState.UpdateResource:
                // The guard above stops a repeated UpdateResource request from starting a second
                // coroutine. The coroutine runs on Boot because this class is not a MonoBehaviour.
                Boot.Instance.StartCoroutine(UpdateResource());
                break;
            case UpdateFileState.Done:
                if (UpdateResDone != null)
                {
                    UpdateResDone(true);
                }
                break;
        }
    }

    /// <summary>
    /// 下载文件在本地的路径；没有扩展名的资源包名加上.unity3d
    /// </summary>
    public string GetFilePath(string name)
    {
        // Example: "AB_Scene_main" gets the asset bundle suffix added, while "AssetsList.xml" or
        // "AB_Scene_main.unity3d" keep their names as they are.
        if (!Path.HasExtension(name))
        {
            name += GlobalConst.SUF_AB_UNITY3D;
        }
        return Application.persistentDataPath + "/" + GlobalConst.DIR_DOWNLOAD_ASSET + name;
    }

    /// <summary>
    /// 把已下载的资源包（AB_*.unity3d）载入ResourceLoader的缓存
    /// </summary>
    public void LoadAssetBundlesFromWWW()
    {
        foreach (AssetInfo asset in localAssets.Values)
        {
            if (!asset.name.StartsWith(GlobalConst.PRE_AB) || !asset.name.EndsWith(GlobalConst.SUF_AB_UNITY3D))
            {
                continue;
            }

            // Strips the suffix to get the name ResourceLoader is given, and GetFilePath adds it
            // back for the disk check. So "AB_Scene_main.unity3d" is checked at
            // .../AB_Scene_main.unity3d and loaded as "AB_Scene_main". Entries whose file is gone
            // from disk are skipped.
            string name = asset.name.Substring(0, asset.name.Length - GlobalConst.SUF_AB_UNITY3D.Length);
            if (File.Exists(GetFilePath(name)))
            {
                ResourceLoader.Instance.Load(ResourceLoader.ResourceType.AssetBundleFromWWW, name, OnAssetBundleLoaded, true);
            }
        }
    }

    void OnAssetBundleLoaded(string path, object obj)
    {
        if (obj == null)
        {
            Debug.LogWarning("资源包加载失败: " + path);
        }
    }

    #region 更新资源
    IEnumerator UpdateResource()
    {
        if (UpdateCheckVersion != null)
        {
            UpdateCheckVersion(true);
        }

        // Without a server address nothing can be fetched. CheckFail leaves CheckResourceDone
        // false.
        if (string.IsNullOrEmpty(GameDataManager.Instance.resDownloadUrl))
        {
            CheckFail("没有资源服务器地址");
            yield break;
        }

        // 服务器的资源列表
        WWW www = new WWW(GetServerPath(GlobalConst.ASSETSLISTNAME));
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            CheckFail("资源列表下载失败: " + www.error);
            yield break;
        }

        Dictionary<string, AssetInfo> serverAssets = ParseAssetsList(www.text);
        if (serverAssets == null)
        {
            CheckFail("资源列表格式错误: " + www.url);
            yield break;
        }

        // Runs before the comparison, so the list on disk drops entries the server no longer has
        // even when nothing needs downloading.
        RemoveStaleAssets(serverAssets);

        List<AssetInfo> downloads = new List<AssetInfo>();
        foreach (AssetInfo asset in serverAssets.Values)
        {
            if (NeedDownload(asset))
            {
                downloads.Add(asset);
            }
        }

        // With nothing to fetch, the check counts as done without calling UpdateVersion or
        // UpdateRes.
        if (downloads.Count == 0)
        {
            CheckResourceDone = true;
            SetUpdateFileState(UpdateFileState.Done);
            yield break;
        }

        if (UpdateVersion != null)
        {
            UpdateVersion(true);
        }
        if (UpdateRes != null)
        {
            UpdateRes(downloads.Count);
        }

        for (int i = 0; i < downloads.Count; i++)
        {
            AssetInfo asset = downloads[i];
            string path = GetFilePath(asset.name);
            // Each file goes to a temporary name first, so an interrupted or mismatched download
            // never replaces the copy already at path.
            string tempPath = path + ".download";

            DownloadState state = StartDownload(asset, tempPath);

            // 等待下载完成，每帧报告进度
            Stopwatch stall = Stopwatch.StartNew();
            long lastReceived = 0;
            // Wait blocks the main thread for up to DOWNLOAD_FRAME_WAIT_MS per pass and then
            // yields a frame. The loop ends when finished is set or when the stall check breaks
            // out.
            while (!state.finished.Wait(DOWNLOAD_FRAME_WAIT_MS))
            {
                // Any change in received bytes restarts the stall clock. Only a download that gets
                // no new bytes for more than DOWNLOAD_STALL_MS fails; for example, one stuck at
                // 5000 bytes for 31 seconds gets "下载超时", however long the whole file takes.
                long received = Interlocked.Read(ref state.received);
                if (received != lastReceived)
                {
                    lastReceived = received;
                    stall.Reset();
                    stall.Start();
                }
                else if (stall.ElapsedMilliseconds > DOWNLOAD_STALL_MS)
                {
                    state.error = "下载超时";
                    break;
                }

                if (UpdateResProgress != null)
                {
                    // Example: with three files to fetch and the second one half done, this
                    // reports (3, 2, 0.5).
                    UpdateResProgress(downloads.Count, i + 1, state.progress);
                }
                yield return null;
            }

            // A reported error takes precedence. Otherwise the temp file must match the listed
            // size and MD5 before it is used.
            string error = state.error != null ? state.error : CheckFile(tempPath, asset);
            if (error != null)
            {
                CheckFail(string.Format("文件下载失败 [{0}]: {1}", asset.name, error));
                yield break;
            }

            // File.Move throws if the destination exists, so the old copy is deleted first.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(tempPath, path);

            // The list is rewritten after every file. If the run stops partway, the files already
            // moved are recorded and are not fetched again next time.
            localAssets[asset.name] = asset;
            WriteAssetsList(LocalListPath, localAssets);

            if (UpdateResProgress != null)
            {
                UpdateResProgress(downloads.Count, i + 1, 1f);
            }
        }

        CheckResourceDone = true;
        SetUpdateFileState(UpdateFileState.Done);
    }

    DownloadState StartDownload(AssetInfo asset, string tempPath)
    {
        DownloadState state = new DownloadState();

        DownloadHelper helper = new DownloadHelper();
        helper.DownloadProgressChanged = delegate(object sender, DownloadProgressChangedEventArgs e)
        {
            // Falls back to the listed size when the server gives no length. Example: 500 of 1000
            // bytes gives 0.5.
            long total = e.TotalBytesToReceive > 0 ? e.TotalBytesToReceive : asset.size;
            Interlocked.Exchange(ref state.received, e.BytesReceived);
            state.progress = total > 0 ? (float)e.BytesReceived / total : 0f;
        };
        helper.DownloadFileCompleted = delegate(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
                state.error = "下载取消";
            else if (e.Error != null)
                state.error = e.Error.Message;
            // Set after the error is stored, so the coroutine sees the error as soon as its wait
            // returns.
            state.finished.Set();
        };
        helper.Init();

        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(tempPath));
            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }
            helper.LoadFileAsyn(GetServerPath(asset.name), tempPath);
        }
        catch (Exception e)
        {
            // If the folder or temp file cannot be prepared, or the request does not start, the
            // state is finished at once with the message. The coroutine then stops on its first
            // wait.
            state.error = e.Message;
            state.finished.Set();
        }
        return state;
    }

    // 更新检测失败：仍然进入游戏
    void CheckFail(string reason)
    {
        Debug.LogWarning(reason);
        // A registered fail handler takes over and decides how the check ends; without one, the
        // check ends in Done. Either way CheckResourceDone stays false.
        if (UpdateCheckVerisonFail != null)
        {
            UpdateCheckVerisonFail(reason);
        }
        else
        {
            SetUpdateFileState(UpdateFileState.Done);
        }
    }

    bool NeedDownload(AssetInfo asset)
    {
        AssetInfo local;
        // Three checks each trigger a download: no local entry, an MD5 that differs (case
        // ignored), or a file on disk that is missing or of another size. Only a file that passes
        // all three is kept.
        if (!localAssets.TryGetValue(asset.name, out local))
        {
            return true;
        }
        if (!string.Equals(local.md5, asset.md5, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        FileInfo file = new FileInfo(GetFilePath(asset.name));
        return !file.Exists || file.Length != asset.size;
    }

    // 删除服务器上已经没有的文件
    void RemoveStaleAssets(Dictionary<string, AssetInfo> serverAssets)
    {
        List<string> stale = new List<string>();
        // Names are collected first because the dictionary cannot be changed while its keys are
        // being enumerated.
        foreach (string name in localAssets.Keys)
        {
            if (!serverAssets.ContainsKey(name))
            {
                stale.Add(name);
            }
        }
        // With nothing stale, the list file on disk is left untouched.
        if (stale.Count == 0)
        {
            return;
        }

        foreach (string name in stale)
        {
            string path = GetFilePath(name);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            localAssets.Remove(name);
        }
        WriteAssetsList(LocalListPath, localAssets);
    }

    // 下载的文件大小和MD5须与列表一致
    string CheckFile(string path, AssetInfo asset)
    {
        FileInfo file = new FileInfo(path);
        if (!file.Exists)
        {
            return "文件不存在";
        }
        if (file.Length != asset.size)
        {
            return string.Format("大小不符 {0}/{1}", file.Length, asset.size);
        }
        // An empty MD5 in the list skips the hash check, so only the size is compared.
        if (!string.IsNullOrEmpty(asset.md5) && !string.Equals(FileMD5(path), asset.md5, StringComparison.OrdinalIgnoreCase))
        {
            return "MD5不符";
        }
        return null;
    }

    static string FileMD5(string path)
    {
        using (MD5 md5 = MD5.Create())
        using (FileStream stream = File.OpenRead(path))
        {
            // Produces 32 lowercase hex characters without dashes. The comparisons ignore case
            // anyway.
            return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
        }
    }
    #endregion

    #region 资源列表
    string LocalListPath
    {
        get { return GetFilePath(GlobalConst.ASSETSLISTNAME); }
    }

    string GetServerPath(string name)
    {
        // Uses the iOS folder on iPhone players and the Android folder on every other platform,
        // including the editor. The name is escaped so spaces and similar characters survive in
        // the URL.
        string platformDir = Application.platform == RuntimePlatform.IPhonePlayer ? GlobalConst.DIR_IPHONE : GlobalConst.DIR_ANDROID;
        return GameDataManager.Instance.resDownloadUrl.TrimEnd('/') + "/" + platformDir + Uri.EscapeDataString(name);
    }

    static Dictionary<string, AssetInfo> ReadAssetsList(string path)
    {
        Dictionary<string, AssetInfo> assets = null;
        if (File.Exists(path))
        {
            assets = ParseAssetsList(File.ReadAllText(path));
            if (assets == null)
            {
                Debug.LogWarning("本地资源列表损坏，重新下载: " + path);
            }
        }
        // A missing or unreadable list gives an empty set, so every server file is downloaded
        // again.
        return assets != null ? assets : new Dictionary<string, AssetInfo>();
    }

    // 格式错误时返回null
    static Dictionary<string, AssetInfo> ParseAssetsList(string text)
    {
        Dictionary<string, AssetInfo> assets = new Dictionary<string, AssetInfo>();
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            // A document with another root element is rejected as a whole.
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "AssetsList")
            {
                return null;
            }

            foreach (XmlNode node in doc.DocumentElement.SelectNodes("Asset"))
            {
                XmlElement el = (XmlElement)node;
                AssetInfo asset = new AssetInfo();
                asset.name = el.GetAttribute("Name");
                // A missing or non-numeric Size throws, and the catch below turns that into null
                // for the whole list. A bad name, by contrast, only skips its own entry.
                asset.size = long.Parse(el.GetAttribute("Size"));
                asset.md5 = el.GetAttribute("MD5");

                // 只接受单纯的文件名
                if (asset.name.Length == 0 || Path.GetFileName(asset.name) != asset.name || asset.name == GlobalConst.ASSETSLISTNAME)
                {
                    // Skips entries with a directory part, such as "sub/a.unity3d". It also skips
                    // the list's own name, so the local list file is never treated as an asset to
                    // download or delete.
                    Debug.LogWarning("资源列表中的文件名无效: " + asset.name);
                    continue;
                }
                // When a name repeats, the last entry wins.
                assets[asset.name] = asset;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("资源列表解析失败: " + e.Message);
            return null;
        }
        return assets;
    }

    static void WriteAssetsList(string path, Dictionary<string, AssetInfo> assets)
    {
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("AssetsList");
        doc.AppendChild(root);
        foreach (AssetInfo asset in assets.Values)
        {
            XmlElement el = doc.CreateElement("Asset");
            el.SetAttribute("Name", asset.name);
            el.SetAttribute("Size", asset.size.ToString());
            el.SetAttribute("MD5", asset.md5);
            root.AppendChild(el);
        }

        // The folder may not exist yet on the first run. The whole file is rewritten on each call.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        doc.Save(path);
    }
    #endregion
}
