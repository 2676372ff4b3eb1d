/*
 * Applies device-wide display settings once at startup through Init. It keeps the screen awake,
 * caps the frame rate at 50, picks a render resolution scaled from a 640 by 960 base, and
 * classifies the device as low or middle end. It then sets the global shader level cap from the
 * stored Efx preference. The default is written to Efx on the first run, so later launches reuse
 * the stored value.
 */
using UnityEngine;

public class GameSetting
{
    static GameSetting _instance = null;

    #region Global Setting

    // 终端 低端、中端、高端
    private enum Terminal
    {
        LowEnd,
        MiddleEnd,
        HighEnd
    }

    // 终端是 中端机（中端机是刷新所有设备评分榜单的那些，评分不是最高也不是最低如小米、酷派…… 存在高中低不同配置的同系列机，最低配置有中端机，最高配置算高端机）
    private Terminal terminal = Terminal.MiddleEnd;

    public int userSelectedQuality = -1; // default by terminal 

    #endregion

    private GameSetting()
    {
    }

    public static GameSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameSetting();
            }
            return _instance;
        }
    }

    public void Init()
    {
        // 常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // 固定帧率
        Application.targetFrameRate = 50;
        const float BASEWIDTH = 640.0f;
        const float BASEHEIGHT = 960.0f;

        int iScreenWidth = Screen.currentResolution.width;
        int iScreenHeight = Screen.currentResolution.height;
        // Height divided by width; a value above 1 means portrait.
        float fScaleRate = (float)iScreenHeight / (float)iScreenWidth;
        float fOptimalScaleRate = 1.0f;
        int tempWidth;
        int tempHeight;
        // A screen smaller than the base in either dimension keeps its native size.
        if (iScreenWidth < BASEWIDTH || iScreenHeight < BASEHEIGHT)
        {
            tempWidth = iScreenWidth;
            tempHeight = iScreenHeight;
        }
        else
        {
            // Otherwise the short side is fixed and aspect is kept: portrait fixes width at 640,
            // landscape or square fixes height at 960. For example, 1080 by 1920 gives a ratio of
            // about 1.78 and 640 by 1137, while 1920 by 1080 gives 1706 by 960.
            if (fScaleRate > fOptimalScaleRate)
            {
                tempWidth = (int)BASEWIDTH;
                tempHeight = (int)(BASEWIDTH * fScaleRate);
            }
            else
            {
                tempHeight = (int)BASEHEIGHT;
                tempWidth = (int)(BASEHEIGHT / fScaleRate);
            }
        }
        Screen.SetResolution(tempWidth, tempHeight, true);

        // 根据 CPU核心数 和 内存容量 判断是否将终端划分为： 低端、中端、高端
        if (SystemInfo.processorCount < 4 && SystemInfo.systemMemorySize < 1024)
        {
            terminal = Terminal.LowEnd;
        }

        SetGlobalMaximumLOD(terminal);
        LoadEditorSetting();
    }

    private void SetGlobalMaximumLOD(Terminal t)
    {
        // -1 means no stored choice. The first run stores the terminal-based default, and a stored
        // value other than 0 or 1 leaves the shader cap untouched.
        int Efx = PlayerPrefs.GetInt("Efx", -1);
        if (Efx == -1)
        {
            if (t == Terminal.LowEnd)
                Efx = 0;
            else
                Efx = 1;

            PlayerPrefs.SetInt("Efx", Efx);
        }

        if (Efx == 0)
            Shader.globalMaximumLOD = 201;  //Low Quality
        else if (Efx == 1)
            Shader.globalMaximumLOD = 211;  //High Quality
    }

    private void SetAntiAliasing(Terminal t)
    {
        if (t == Terminal.LowEnd)
        {
            QualitySettings.antiAliasing = 0;
        }
        else
        {
            QualitySettings.antiAliasing = 4;
        }
    }

    private void LoadEditorSetting()
    {
        GameDataManager.Instance.resDownloadUrl = PlayerPrefs.GetString("ResServerUrl", GameDataManager.Instance.resDownloadUrl);
        GameDataManager.Instance.SERVER_URL = PlayerPrefs.GetString("ServerUrl", GameDataManager.Instance.SERVER_URL);
        GameDataManager.DEBUG_MODE = bool.Parse(PlayerPrefs.GetString("DebugMode", "false"));
        GameDataManager.ENABLE_ENDLESS = bool.Parse(PlayerPrefs.GetString("EnableEndless", "false"));
        GameDataManager.LOCK_MISSION = bool.Parse(PlayerPrefs.GetString("LockMission", "true"));
        GameDataManager.LOCK_CHAPTER = bool.Parse(PlayerPrefs.GetString("LockChapter", "true"));
        GameDataManager.RESERVE_VERSION = bool.Parse(PlayerPrefs.GetString("ReserveVersion", "true"));
    }
}
