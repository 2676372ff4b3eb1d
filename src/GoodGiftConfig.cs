/*
 * Decides which of three gift-pack screens to open, based on which packs the player has already
 * taken and on whether this is the first entry of the day; all of that state lives in PlayerPrefs.
 * The constructor loads or seeds the last-landing time, the taken-packs flag and the first-landing
 * flag, then compares the stored time with the end of today to set the first-landing flag. The
 * show methods read that state, note through EnterGoodGiftType where the screen was opened from,
 * and ask UISystem to open GoodGiftOneUI, GoodGiftTwoUI or GoodGiftThreeUI. The property setters
 * write through to PlayerPrefs and save at once.
 */
using System;
using UnityEngine;

public class GoodGiftConfig {

    /// <summary>
    /// Text form of a DateTime in the current culture's format, as stored under the
    /// iLastLandingTime key.
    /// </summary>
    public string iLastLandingTime;
    /// <summary>
    /// 0 means the daily gift has not been shown yet today, 1 means it has; set by Init and cleared
    /// to 1 by ShowGoodGift.
    /// </summary>
    public int isFirstLanding;
    public GoodGiftStat goodGiftStatFlag;

    private EnterGoodGift m_EnterGoodGift;

    public GoodGiftConfig()
	{
		Init();
	}


    private void Init()
    {

        if (PlayerPrefs.HasKey("iLastLandingTime"))
        {
            iLastLandingTime = PlayerPrefs.GetString("iLastLandingTime");
        }
        else
        {
            // Only the PlayerPrefs key is seeded here and the field stays null. Convert.ToDateTime
            // turns null into DateTime.MinValue below, so a first run always counts as a new day.
            PlayerPrefs.SetString("iLastLandingTime", System.DateTime.Now.ToString());
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("GoodGiftStat"))
        {
            // The stored int is cast straight to the enum; a value outside 0 to 7 reaches the
            // default branch of every switch and opens nothing.
            goodGiftStatFlag = (GoodGiftStat)PlayerPrefs.GetInt("GoodGiftStat");
        }
        else
        {
            PlayerPrefs.SetInt("GoodGiftStat",0);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("isFirstLanding"))
        {
            isFirstLanding = PlayerPrefs.GetInt("isFirstLanding");
            
        }
        else
        {
            PlayerPrefs.SetInt("isFirstLanding", 0);
            PlayerPrefs.Save();
        }

        // Distance is measured from 23:59:59 today, so Days is at least 1 exactly when the last
        // landing was on or before 23:59:59 yesterday. Example: a landing yesterday at 10:00 gives
        // 1 day 13:59:59, so IsFirstLanding becomes 0; a landing today at 08:00 gives 15:59:59,
        // Days 0, so it becomes 1.
        DateTime nowTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 23, 59, 59);
        DateTime oldTIme = Convert.ToDateTime(iLastLandingTime);
        TimeSpan dt2 = new TimeSpan(nowTime.Ticks);
        TimeSpan dt1 = new TimeSpan(oldTIme.Ticks);
        // Duration makes the span absolute, so a stored time more than a day in the future also
        // yields 0.
        TimeSpan span = dt2.Subtract(dt1).Duration();
        if (span.Days >= 1)
        {
            // Assigned through the property, so the result is written to PlayerPrefs and saved
            // immediately.
            IsFirstLanding = 0;
        }


        else
        {
            IsFirstLanding = 1;
        }

    }

    //状态改变 标志位；
    public enum GoodGiftStat
    {
        None=0,
        OneGetTwoNoThreeNo=1,
        OneNoTwoGetThreeNo=2,
        OneNoTwoNoThreeGet=3,
        OneGetTwoGetThreeNo=4,
        OneGetTwoNoThreeGet=5,
        OneNoTwoGetThreeGet=6,
        OneGetTwoGetThreeGet=7,
       
    }

    //设置记录
    public EnterGoodGift EnterGoodGiftType
    {
        get
        {
            return m_EnterGoodGift;
        }
        set
        {
            // Not persisted; it only remembers, for the running session, where the latest gift
            // screen was opened from.
            m_EnterGoodGift = value;
        }
    }

    // 记录最近登录的时间
    public string ILastLandingTime
    {
        get
        {
            return iLastLandingTime;
        }
        set
        {
            iLastLandingTime = value;
            // Saved immediately, so the value survives even if the app stops right after.
            PlayerPrefs.SetString("iLastLandingTime", iLastLandingTime);
            PlayerPrefs.Save();
        }
    }
    public int IsFirstLanding
    {
        get
        {
            return isFirstLanding;
        }
        set
        {
            isFirstLanding = value;
            PlayerPrefs.SetInt("isFirstLanding", value);
            PlayerPrefs.Save();
        }
    }

     public GoodGiftStat GoodGiftStatFlag
    {
        get
        {
            return goodGiftStatFlag;
        }
        set
        {
            goodGiftStatFlag = value;
            PlayerPrefs.SetInt("GoodGiftStat",(int)goodGiftStatFlag);
            PlayerPrefs.Save();
        }
    }

    public void ShowGoodGift()
    {
        // Marks the open as coming from no particular entry point before any screen is shown.
        EnterGoodGiftType = EnterGoodGift.None;
         // Acts only on the first call after Init decided it is a new day. The flag is then set to
         // 1, so later calls the same day do nothing.
         if (IsFirstLanding == 0)
         {
             // Opens the lowest-numbered pack not yet taken. With only pack One taken it opens
             // Two, with One and Two taken it opens Three, and with all three taken it opens
             // nothing.
             switch (GoodGiftStatFlag)
             {
                 case GoodGiftStat.None:
                     UISystem.Instance.ShowUI("GoodGiftOneUI");
                     break;
                 case GoodGiftStat.OneGetTwoNoThreeNo:
                     UISystem.Instance.ShowUI("GoodGiftTwoUI");
                     break;
                 case GoodGiftStat.OneNoTwoGetThreeNo:
                     UISystem.Instance.ShowUI("GoodGiftOneUI");
                     break;
                 case GoodGiftStat.OneNoTwoNoThreeGet:
                     UISystem.Instance.ShowUI("GoodGiftOneUI");
                     break;
                 case GoodGiftStat.OneGetTwoGetThreeNo:
                     UISystem.Instance.ShowUI("GoodGiftThreeUI");
                     break;
                 case GoodGiftStat.OneGetTwoNoThreeGet:
                     UISystem.Instance.ShowUI("GoodGiftTwoUI");
                     break;
                 case GoodGiftStat.OneNoTwoGetThreeGet:
                     UISystem.Instance.ShowUI("GoodGiftOneUI");
                     break;
                 case GoodGiftStat.OneGetTwoGetThreeGet:
                     break;
                 default:
                     break;
             }
             // Set even when all packs are taken and no screen was opened.
             IsFirstLanding = 1;
         }
         else
         {
             return;
         }
     }

    /// <summary>
    /// Uses the same pack choice as ShowGoodGift, but with no daily check, no change to the
    /// first-landing flag and no change to EnterGoodGiftType.
    /// </summary>
    public void ShowGoodGiftEver()
    {
        switch (GoodGiftStatFlag)
        {
            case GoodGiftStat.None:
                UISystem.Instance.ShowUI("GoodGiftOneUI");
                break;
            case GoodGiftStat.OneGetTwoNoThreeNo:
                UISystem.Instance.ShowUI("GoodGiftTwoUI");
                break;
            case GoodGiftStat.OneNoTwoGetThreeNo:
                UISystem.Instance.ShowUI("GoodGiftOneUI");
                break;
            case GoodGiftStat.OneNoTwoNoThreeGet:
                UISystem.Instance.ShowUI("GoodGiftOneUI");
                break;
            case GoodGiftStat.OneGetTwoGetThreeNo:
                UISystem.Instance.ShowUI("GoodGiftThreeUI");
                break;
            case GoodGiftStat.OneGetTwoNoThreeGet:
                UISystem.Instance.ShowUI("GoodGiftTwoUI");
                break;
            case GoodGiftStat.OneNoTwoGetThreeGet:
                UISystem.Instance.ShowUI("GoodGiftOneUI");
                break;
            case GoodGiftStat.OneGetTwoGetThreeGet:
                break;
            default:
                break;
        }
    }

    //在商店随机弹出礼包；未拿过的礼包才弹出；；
    public void ShowGoodGiftRandom()
    {
        EnterGoodGiftType = EnterGoodGift.Menu;
        switch (GoodGiftStatFlag)
        {
            case GoodGiftStat.None:
                // UnityEngine.Random.Range with ints excludes the upper bound, so this yields 0, 1
                // or 2 with equal chance; each case draws only among packs not yet taken.
                int i = UnityEngine.Random.Range(0, 3);
                if (i == 0)
                {
                    UISystem.Instance.ShowUI("GoodGiftOneUI");
                    // Right after the screen is requested, its manager's static status is set to
                    // Once; the other show methods never set it.
                    GoodGiftOneUIMgr.status = GoodGiftOneUIMgr.Status.Once;
                }
                else if (i == 1)
                {
                    UISystem.Instance.ShowUI("GoodGiftTwoUI");
                    GoodGiftTwoUIMgr.status = GoodGiftTwoUIMgr.Status.Once;
                }
                else if (i == 2)
                {
                    UISystem.Instance.ShowUI("GoodGiftThreeUI");
                    GoodGiftThreeUIMgr.status = GoodGiftThreeUIMgr.Status.Once;
                }
                break;
            case GoodGiftStat.OneGetTwoNoThreeNo:
                int j = UnityEngine.Random.Range(0, 2);
                if (j == 0)
                {
                    UISystem.Instance.ShowUI("GoodGiftTwoUI");
                    GoodGiftTwoUIMgr.status = GoodGiftTwoUIMgr.Status.Once;
                }
                else if (j == 1)
                {
                    UISystem.Instance.ShowUI("GoodGiftThreeUI");
                    GoodGiftThreeUIMgr.status = GoodGiftThreeUIMgr.Status.Once;
                }
                break;
            case GoodGiftStat.OneNoTwoGetThreeNo:
                int k = UnityEngine.Random.Range(0, 2);
                if (k == 0)
                {
                    UISystem.Instance.ShowUI("GoodGiftOneUI");
                    GoodGiftOneUIMgr.status = GoodGiftOneUIMgr.Status.Once;
                }
                else if (k == 1)
                {
                    UISystem.Instance.ShowUI("GoodGiftThreeUI");
                    GoodGiftThreeUIMgr.status = GoodGiftThreeUIMgr.Status.Once;
                }
                break;
            case GoodGiftStat.OneNoTwoNoThreeGet:
                int l = UnityEngine.Random.Range(0,2);
                if (l == 0 )
                {
                    UISystem.Instance.ShowUI("GoodGiftOneUI");
                    GoodGiftOneUIMgr.status = GoodGiftOneUIMgr.Status.Once;
                }
                else if (l == 1)
                {
                    UISystem.Instance.ShowUI("GoodGiftTwoUI");
                    GoodGiftTwoUIMgr.status = GoodGiftTwoUIMgr.Status.Once;
                }
                break;
            // With two packs taken only one remains, so no random draw is made.
            case GoodGiftStat.OneGetTwoGetThreeNo:
                UISystem.Instance.ShowUI("GoodGiftThreeUI");
                GoodGiftThreeUIMgr.status = GoodGiftThreeUIMgr.Status.Once;
                break;
            case GoodGiftStat.OneGetTwoNoThreeGet:
                UISystem.Instance.ShowUI("GoodGiftTwoUI");
                GoodGiftTwoUIMgr.status = GoodGiftTwoUIMgr.Status.Once;
                break;
            case GoodGiftStat.OneNoTwoGetThreeGet:
                UISystem.Instance.ShowUI("GoodGiftOneUI");
                GoodGiftOneUIMgr.status = GoodGiftOneUIMgr.Status.Once;
                break;
            case GoodGiftStat.OneGetTwoGetThreeGet:
                break;
            default:
                break;
        }
    }

    // 未买过了在选择关卡时可以弹出；
    public void ShowGoodGiftSelectLV(int id)
    {
        // id selects the pack directly, 1 to 3, without looking at the taken-packs flag; any other
        // id sets EnterGoodGiftType but opens nothing.
        EnterGoodGiftType = EnterGoodGift.SelectLevel;
        switch (id)
        {
            case 1:
                UISystem.Instance.ShowUI("GoodGiftOneUI");
                 break;
            case 2:
                UISystem.Instance.ShowUI("GoodGiftTwoUI");
                  break;
            case 3:
                UISystem.Instance.ShowUI("GoodGiftThreeUI");
                break;
            default:
                break;
        }
    }
}

    /// <summary>
    /// 签到记录
    /// </summary>
    public class SignRecord
    {
        /// <summary>
        /// Number of days signed in the current cycle, as stored in the Count attribute of the
        /// login log.
        /// </summary>
        public int count;
        public string updateTime;
    }

    /// <summary>
    /// 领取礼物记录
    /// </summary>
    public class ReceiveRecord
    {
        /// <summary>
        /// Day number, used as the dictionary key by the config classes that load these records.
        /// </summary>
        public int day;
        public bool isReceived;
        /// <summary>
        /// Kept as the text read from the XML log, not parsed into a DateTime.
        /// </summary>
        public string updateTime;
    }
