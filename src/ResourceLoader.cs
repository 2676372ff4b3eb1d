/*
 * A process-wide singleton that returns Unity objects from the Resources folder or from downloaded
 * asset bundle files and remembers them in dictionaries. Load dispatches by ResourceType: the two
 * synchronous paths call the callback before returning, while the WWW path runs as a coroutine on
 * Boot.Instance and calls back later, possibly several frames on. Bundle lookups turn a file name
 * into a local path through VersionManager.GetFilePath and key the cache by that path, whereas
 * GetResource keys it by the Resources path, so both share resObjList. LoadPrefab and LoadTexture
 * keep their own typed caches.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class ResourceLoader
{
    public enum ResourceType
    {
        Resource,
        AssetBundle,
        AssetBundleFromWWW
    }

    public delegate void DelegateLoadComplete(string path, object obj);

    /// <summary>
    /// 로딩이 완료된 후 호출될 델리게이트
    /// </summary>
    public DelegateLoadComplete OnLoadComplete;

    #region ResourceObject Dictionary
    /// <summary>
    /// Dictionary임시 변수 object
    /// </summary>
    private Dictionary<string, UnityEngine.Object> resObjList = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Dictionary임시 변수 gameObject
    /// </summary>
    private Dictionary<string, UnityEngine.GameObject> resGoList = new Dictionary<string, UnityEngine.GameObject>();
    /// <summary>
    /// Dictionary임시 변수 texture
    /// </summary>
    private Dictionary<string, UnityEngine.Texture> resTexList = new Dictionary<string, UnityEngine.Texture>();
    #endregion

    #region 전역 변수
    /// <summary>
    /// 생성자
    /// </summary>
    private ResourceLoader() { }
    /// <summary>
    /// 전역변수
    /// </summary>
    public static readonly ResourceLoader Instance = new ResourceLoader();

    #endregion

    #region Public Functions
    /// <summary>
    /// 리소스 타입별로 분류해서 가져오는 함수.
    /// </summary>
    /// <param name="type">AssetBundle && AssetBundleFromWWW</param>
    /// <param name="name">넣어야 하는 파일 이름</param>
    /// <param name="callback">불려진 이후 다음 동작으로 넘어가는 델리게이트.</param>
    /// <param name="isCache">여러번 불릴 필요 없는 애들을 위해 저장 시켜두는 부분. 
    /// delegate는 다른 클래스에서도 사용하는 경우가 있기 때문에 Type을 다르게 해서 넣는다거나 해서 코드를 고쳐야함.</param>
    public void Load(ResourceType type, string name, DelegateLoadComplete callback, bool isCache = true)
    {
        // The synchronous cases call the callback without a null check, so callers must pass one;
        // it receives the requested name, not the resolved path.
        switch (type)
        {
            case ResourceType.AssetBundle:
                UnityEngine.Object objBundle = GetAssetBundle(name, isCache);
                callback(name, objBundle);
                break;
            case ResourceType.Resource:
                UnityEngine.Object obcjResource = GetResource(name, isCache);
                callback(name, obcjResource);
                break;
            case ResourceType.AssetBundleFromWWW:
                // Control returns at once; the callback comes later from the coroutine, with the
                // resolved path as its first argument instead of name.
                Boot.Instance.StartCoroutine(GetAssetBundleFromWWW(name, callback, isCache));
                break;
        }
    }

    /// <summary>
    /// 웹에서 에셋번들을 다운받아서 다시 불러오는 콜라틴.
    /// 콜라틴이지만 로드 창이 뜨지는 않음.
    /// 호출 전에 미리 다운 가능한 건 다운 받아놔야 한다는 의미.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="callback"></param>
    /// <param name="isCache"></param>
    /// <returns></returns>
    public IEnumerator GetAssetBundleFromWWW(string name, DelegateLoadComplete callback, bool isCache = true)
    {
        //Dictionary 에셋번들 게음정보 검사와 웹 로드.

        string path = VersionManager.Instance.GetFilePath(name);

        Debug.Log(path);

        // A file that is not on disk is reported as a null object through the callback, so the
        // bundle has to be on disk before this runs.
        if (!File.Exists(path))
        {
            if (callback != null)
                callback(path, null);

            yield break;
        }

        UnityEngine.Object asset = null;
        // A cached entry skips the read and calls back in the same frame.
        if (resObjList.ContainsKey(path))
        {
            resObjList.TryGetValue(path, out asset);

            if (callback != null)
                callback(path, asset);
        }
        else
        {
            string filePath;

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                filePath = string.Format("file:///{0}", path);
            }
            else
            {
                filePath = string.Format("file://{0}", path);
            }

            WWW www = new WWW(filePath);

            // Suspends the coroutine until the read finishes.
            yield return www;

            if (www.error == null)
            {
                // Only the bundle's mainAsset is kept; Unload(false) then frees the bundle data
                // but leaves that loaded asset usable, and the WWW is disposed.
                asset = www.assetBundle.mainAsset;

                //번들 언팩.
                www.assetBundle.Unload(false);
                www.Dispose();

                // 캐시 유무 체크.
                if (isCache && !resObjList.ContainsKey(path)) {
                    // The second ContainsKey check matters because another coroutine for the same
                    // path may have cached it while this one was waiting on the read.
                    resObjList.Add(path, asset);
                }

                if (callback != null)
                {
                    callback(path, asset);
                }
            }
            else
            {
                // Read errors are logged and still reported through the callback with a null
                // object, so a waiting caller always hears back.
                Debug.LogError(www.error);
                www.Dispose();

                if (callback != null)
                {
                    // 에러가 날 경우에도 넘겨줌.
                    callback(path, null);
                }
            }
        }
    }

    /// <summary>
    /// 웹 로드 없이 다운로드 되서 넘어가게 된 에셋번들을 직접 불러와서 캐시해놓는 함수.
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="isCache"></param>
    /// <returns></returns>
    public UnityEngine.Object GetAssetBundle(string fileName, bool isCache = true)
    {
        string path = VersionManager.Instance.GetFilePath(fileName);

        Debug.Log(path);
        
        UnityEngine.Object asset = null;

        // A missing file returns null without touching the cache.
        if (!File.Exists(path))
            return asset;

        if (resObjList.ContainsKey(path))
        {
            resObjList.TryGetValue(path, out asset);
        }
        else
        {
            // Loads synchronously from disk, keeps only mainAsset, and unloads the bundle with
            // false so that the returned asset stays usable.
            AssetBundle bundle = AssetBundle.CreateFromFile(path);
            asset = bundle.mainAsset;
            bundle.Unload(false);

            // With isCache false the asset is returned but not remembered, so the next call reads
            // the file again.
            if (isCache)
            {
                if (!resObjList.ContainsKey(path))
                {
                    resObjList.Add(path, asset);
                }
            }
        }

        return asset;
    }

    /// <summary>
    ///  레시스턴스에 넣어주는 함수. 리소스 폴더에서 가져오거나 다른 분류에서 받게 되면 딕셔너리 리스트에 넣어준다. 
    /// </summary>
    /// <param name="path">Resources 이하의 폴더명을 유니티 레시스턴스에서 찾는다</param>
    /// <param name="isCache">캐시를 해서 저장 해놓을 것 인가 or 필요 할때 소멸 할 것인가</param>
    /// <returns></returns>
    public UnityEngine.Object GetResource(string path, bool isCache = true)
    {
        UnityEngine.Object asset = null;

        if (resObjList.ContainsKey(path))
        {
            resObjList.TryGetValue(path, out asset);
        }
        else
        {
            // Whatever Resources.Load returns, null included, is cached when isCache is true, so a
            // missing path keeps returning null from the cache.
            asset = Resources.Load(path);

            if (isCache)
            {
                if (!resObjList.ContainsKey(path))
                {
                    resObjList.Add(path, asset);
                }
            }
        }

        return asset;
    }

    /// <summary>
    /// 게임 오브젝트로 가져오는 함수.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public GameObject LoadPrefab(string path)
    {
        GameObject go = null;
        // Unlike GetResource, this cache always stores the result, including a null from a failed
        // load or from a failed cast to GameObject.
        if (resGoList.ContainsKey(path))
        {
            resGoList.TryGetValue(path, out go);
            return go;
        }

        go = Resources.Load(path) as GameObject;
        resGoList.Add(path, go);
        return go;
    }

    /// <summary>
    /// 텍스쳐로 가져오는 함수.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public Texture LoadTexture(string path)
    {
        Texture tex = null;
        if (resTexList.ContainsKey(path))
        {
            resTexList.TryGetValue(path, out tex);
            return tex;
        }

        // The as cast yields null for an asset that is not a Texture, and that null is cached too.
        tex = Resources.Load(path) as Texture;
        resTexList.Add(path, tex);
        return tex;
    }

    /// <summary>
    /// 오브젝트 타입만 따로 받게 되면 dictionary list에서 rescource object는 가져오는 함수임.
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public UnityEngine.Object GetObjectFromResList(string fileName)
    {
        string path = VersionManager.Instance.GetFilePath(fileName);

        UnityEngine.Object asset = null;
        // Only looks in the cache: it returns null unless the file exists and an earlier bundle
        // load with isCache true cached its asset.
        if (File.Exists(path) && resObjList.ContainsKey(path))
        {
            resObjList.TryGetValue(path, out asset);
        }

        return asset;
    }

    #endregion
}
