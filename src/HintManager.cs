/*
 * Shows the loading screen with a simulated progress bar and rotating tips. Init parses the Tips
 * XML from Resources into a list. OpenLoad resets progress, picks a random ceiling, shows the UI
 * and sets isLoad, after which Update advances the bar each frame and shows a new random tip about
 * every second. FinishLoad jumps the bar to 100 and stops those updates, while CloseLoad hides the
 * UI as a separate step, so the full bar can be seen before closing.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class HintManager : MonoBehaviour
{
    public enum LoadState
    {
        LoadNone,
        LoadStart,
        LoadFinish,
    }

    static HintManager _instance = null;

    public static HintManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Like AudioManager, this needs a scene object named Boot to exist when Instance
                // is first read.
                _instance = new GameObject(typeof(HintManager).ToString(), new System.Type[] { typeof(HintManager) }).GetComponent<HintManager>();
                _instance.transform.parent = GameObject.Find("Boot").transform;
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    private bool isLoad = false;

    private float currentTime = 0;
    /// <summary>
    /// Seconds between tip changes.
    /// </summary>
    private float tipChangeTime = 1;

    private List<HintData> hintData;

    public void Init()
    {
        hintData = new List<HintData>();
        LoadHintDataConfig();
    }

    private void LoadHintDataConfig()
    {
        hintData.Clear();

        XmlDocument xDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the XML are not fetched.
        xDoc.XmlResolver = null;
        TextAsset ta = Resources.Load("Xml/Tips") as TextAsset;
        xDoc.LoadXml(ta.text);

        // One struct is reused for every element, and Add stores a copy because it is a value
        // type. A field missing from a later element keeps the previous element's value.
        HintData hd;
        hd.id = 0;
        hd.info_chij = string.Empty;
        hd.info_chif = string.Empty;
        hd.info_eng = string.Empty;
        hd.info_jap = string.Empty;
        hd.info_kor = string.Empty;

        // Expects a root named Data whose children each hold tips_id and one text per language.
        // Unrecognised child names are ignored.
        var nl = xDoc.SelectSingleNode("Data").ChildNodes;

        foreach (XmlElement l1 in nl)
        {
            foreach (XmlElement xe2 in l1)
            {
                if (xe2.Name == "tips_id")
                {
                    // A non-numeric or out-of-range id throws and aborts the whole load.
                    hd.id = ushort.Parse(xe2.InnerText);
                }

                if (xe2.Name == "tips_info_chij")
                {
                    hd.info_chij = xe2.InnerText;
                }

                if (xe2.Name == "tips_info_chif")
                {
                    hd.info_chif = xe2.InnerText;
                }

                if (xe2.Name == "tips_info_eng")
                {
                    hd.info_eng = xe2.InnerText;
                }

                if (xe2.Name == "tips_info_jap")
                {
                    hd.info_jap = xe2.InnerText;
                }

                if (xe2.Name == "tips_info_kor")
                {
                    hd.info_kor = xe2.InnerText;
                }
            }
            hintData.Add(hd);
        }
    }

    void Update()
    {
        if(isLoad)
        {
            Loading();
            if(Time.time - currentTime > tipChangeTime)
            {
                UpdateTip();
            }
        }
    }

    public void OpenLoad()
    {
        nowLoadProgress = 0f;
        // Integer Random.Range excludes its upper bound, so the ceiling is 80 to 94.
        maxLoadProgress = Random.Range(80, 95);

        UISystem.Instance.ShowUI(LoadSceneUI.UIName);
        UpdateTip();
        isLoad = true;
    }

    private float nowLoadProgress = 0f;
    private float maxLoadProgress = 0f;

    private void Loading()
    {
        if (nowLoadProgress < maxLoadProgress)
        {
            // Integer Range again adds 0 to 3 per frame, 1.5 on average, so the ceiling is reached
            // in about 53 to 63 frames. The bar can pass the ceiling by at most 2, since progress
            // stays whole and is below the ceiling before the add.
            nowLoadProgress += Random.Range(0, 4);
            nowLoadProgress = Mathf.Clamp(nowLoadProgress, 0, 100);

            UISystem.Instance.loadSceneUIMgr.SetLoadProgress((int)nowLoadProgress);
        }
    }

    private void UpdateTip()
    {
        currentTime = Time.time;

        if (hintData.Count > 0)
        {
            int index = Random.Range(0, hintData.Count);

            // A language code other than these five leaves the previous tip on screen.
            if(LanguageManager.Instance.GetLanguage().Equals("CHIJ"))
            {
                UISystem.Instance.loadSceneUIMgr.SetTips(hintData[index].info_chij);
            }
            else if(LanguageManager.Instance.GetLanguage().Equals("CHIF"))
            {
                UISystem.Instance.loadSceneUIMgr.SetTips(hintData[index].info_chif);
            }
            else if(LanguageManager.Instance.GetLanguage().Equals("ENG"))
            {
                UISystem.Instance.loadSceneUIMgr.SetTips(hintData[index].info_eng);
            } 
            else if(LanguageManager.Instance.GetLanguage().Equals("JAP"))
            {
                UISystem.Instance.loadSceneUIMgr.SetTips(hintData[index].info_jap);
            }
            else if(LanguageManager.Instance.GetLanguage().Equals("KOR"))
            {
                UISystem.Instance.loadSceneUIMgr.SetTips(hintData[index].info_kor);
            }
        }
    }

    public void FinishLoad()
    {
        // The equality test always holds right after this assignment. The bar is shown full,
        // updates stop, and progress resets to 0 for the next OpenLoad.
        nowLoadProgress = 100f;
        UISystem.Instance.loadSceneUIMgr.SetLoadProgress((int)nowLoadProgress);

        if(nowLoadProgress == 100)
        {
            isLoad = false;
            nowLoadProgress = 0;
        }
    }

    public void CloseLoad()
    {
        UISystem.Instance.CloseUI(LoadSceneUI.UIName);
    }

    /// <summary>
    /// One row of the Tips XML: an id and one string per language code.
    /// </summary>
    public struct HintData
    {
        public ushort id;
        public string info_chij;
        public string info_chif;
        public string info_eng;
        public string info_jap;
        public string info_kor;
    }
}
