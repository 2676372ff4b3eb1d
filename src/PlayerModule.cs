/*
 * Keeps the player's profile in a lazily created singleton backed by UserTable. Init must run
 * first: it loads the table and copies gold, diamonds, character, pet, tutorial and attendance
 * flags and counters into fields. Setters write through with SetAndSaveValue, so every change is
 * saved immediately. Gold and diamond changes also feed the RechargeRecord consumption log created
 * in Init, and gold gains also feed achievements. Some getters, such as GetPet, GetCharacter and
 * GetFreeReveiveCount, read the table directly instead of the cached fields.
 */
using System;
using UnityEngine;

public class PlayerModule
{
    /// <summary>
    /// 单件模式
    /// </summary>
    private static PlayerModule instance = null;
    public static PlayerModule Instance
    {
        get
        {
            if (instance == null)
                instance = new PlayerModule();

            return instance;
        }
    }

    //*****************************************************************************************

    /// <summary>
    /// 用户数据表
    /// </summary>
    private UserTable tbUser;
    public RechargeRecord rechargeRecordSystem;


    //*****************************************************************************************

    /// <summary>
    /// 是否首次玩游戏（用于引导界面）；true--首次
    /// </summary>
    private bool isFresh = false;


    private bool bFreshSign = false;//7日签到首次签到标志

    private bool isFirstPlay = true;

    public bool isEnterGame = false;

    public string sUserID;

    public string sVersion;                   //游戏版本

    public string sRegDate;

    public int iUserGold;                 //用户金币数量

    public int iUserDiamond;              //用户钻石数量

    public int iCharacterId;

    public int iPetId;

    private string sTutoRecord = null;//已经触发过的引导标志记录

    public int iFreeReveiveCount;//剩余免费领取复活药水次数

    private bool isFirstAttendance = true;
    public int iVipReceiveTimes=0;//Vip用户可领取补给数量

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Every field below depends on this load. Calling other members before Init leaves tbUser
        // null.
        tbUser = new UserTable();
        tbUser.Load();

        sUserID = DeviceManager.Instance.GetDeviceID();
        sVersion = DeviceManager.Instance.GetVersion();
        iUserGold = tbUser.GetInt("Gold");
        iUserDiamond = tbUser.GetInt("Diamond");
        iCharacterId = tbUser.GetInt("Character");
        iPetId = tbUser.GetInt("Pet");

        // Fresh is stored inverted: 0 in the table means a first-time player. This matches the
        // IsFresh setter, which writes 0 for true.
        isFresh = tbUser.GetInt("Fresh") == 0 ? true : false;
        bFreshSign = tbUser.GetInt("FreshSign") == 0 ? false : true;

        // Only a stored 1 sets isFirstPlay; any other value clears it.
        isFirstPlay = tbUser.GetInt("FristPlay") == 1 ? true : false;

        iFreeReveiveCount = tbUser.GetInt("FreeReveive");
        isFirstAttendance = tbUser.GetInt("FirstAttendance") == 1 ? true : false;
        iVipReceiveTimes = tbUser.GetInt("VipReceiveTimes");

        // A missing RegDate falls back to today's date as a string, which DateTime.Parse below
        // reads back.
        sRegDate = tbUser.GetValue("RegDate",DateTime.Now.Date.ToString());

        if (!bFreshSign)
        {
            
            // The flag turns true once CheckDateDistance between today and the registration date
            // reaches 604800. This result lives only in the field and is saved only when the
            // FreshSign setter is used.
            bFreshSign =(CommonFuns.CheckDateDistance(DateTime.Now.Date, (DateTime.Parse(sRegDate))) >= 604800);
        }

        rechargeRecordSystem = new RechargeRecord();
        rechargeRecordSystem.Load();

        DeviceManager.Instance.UMPlayerLevelReport();
    }

    //***********************************************************************************************

    /// <summary>
    /// 得到当前所拥有金币的数量
    /// </summary>
    /// <returns></returns>
    public int GetGold()
    {
        return iUserGold;
    }

    /// <summary>
    /// 处理用户的金币数量信息，并更新本地文件Player.xml
    /// </summary>
    /// <param name="optNum">每次的数量</param>
    /// <param name="optType">操作类型，增加(true)，还是减少(false)</param>
    public void HandleGold(int optNum,bool optType)
    {
        // The sign of optNum sets the direction, and optType is not read. For example, gold 50
        // with optNum -80 gives -30, which is clamped to 0 and saved.
        iUserGold += optNum;
        iUserGold = iUserGold < 0 ? 0 : iUserGold;
        tbUser.SetAndSaveValue<int>("Gold", iUserGold);

        // Positive amounts count toward the money achievement. Zero or negative amounts go to the
        // consume log as their absolute value, so the example above logs 80 and an optNum of 0
        // logs 0.
        if(optNum > 0)
        {
            AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.item_money, optNum);
        }
        else
        {
            rechargeRecordSystem.AddConsumeCurrency(DateTime.Now.Date, ConsumeType.UseGold, Mathf.Abs(optNum));
        }
    }

    //***********************************************************************************************

    /// <summary>
    /// 得到当前所拥有钻石的数量
    /// </summary>
    /// <returns></returns>
    public int GetDiamond()
    {
        return iUserDiamond;
    }

    /// <summary>
    /// 处理用户的钻石数量信息，并更新本地文件Player.xml
    /// </summary>
    /// <param name="optNum">每次操作的数量</param>
    /// <param name="optType">操作类型，增加(true),还是减少(false)</param>
    public void HandleDiamond(int optNum,bool optType)
    {
        // Uses the same clamping as HandleGold, so 10 diamonds minus 15 saves 0. Only negative
        // amounts are logged as consumption, and none feed achievements.
        iUserDiamond += optNum;
        iUserDiamond = iUserDiamond < 0 ? 0 : iUserDiamond;
        tbUser.SetAndSaveValue<int>("Diamond", iUserDiamond);

        if(optNum < 0)
        {
            rechargeRecordSystem.AddConsumeCurrency(DateTime.Now.Date, ConsumeType.UseDiamond, Mathf.Abs(optNum));
        }
    }


    /// <summary>
    /// 处理复活次数
    /// </summary>
    /// <param name="optType">false为自动减少，true为手动增加</param>
    /// <param name="optNum">每次变化的数量</param>
    public void HandleReviveTimes(bool optType, int optNum)
    {
        // Here optType picks the direction and optNum is used as given. The count is clamped at 0
        // before saving.
        if (optType)
            iFreeReveiveCount += optNum;
        else iFreeReveiveCount -= optNum;

        iFreeReveiveCount = iFreeReveiveCount < 0 ? 0 : iFreeReveiveCount;
        tbUser.SetAndSaveValue<int>("FreeReveive", iFreeReveiveCount);
    }


    /// <summary>
    /// 修改当前人物
    /// </summary>
    /// <param name="characterId"></param>
    public void SetCharacter(int characterId)
    {
        // The id is saved only if CharacterModule knows it. iCharacterId is not updated here;
        // GetCharacter reads the table instead.
        if (CharacterModule.Instance.FindCharacter(characterId))
        {
            tbUser.SetAndSaveValue<int>("Character", characterId);
        }
    }

    /// <summary>
    /// 得到当前人物的编号
    /// </summary>
    /// <returns></returns>
    public int GetCharacter()
    {
        // Returns 10001 when the Character key is absent.
        return tbUser.GetInt("Character",10001);
    }

    /// <summary>
    /// 设置当前宠物的编号
    /// </summary>
    /// <param name="petId"></param>
    public void SetPet(int petId)
    {
        // Relies on PetModule.Init having built petConfig, and unknown ids are ignored. iPetId is
        // not updated here; GetPet reads the table instead.
        if (PetModule.Instance.petConfig.Contain(petId, 1))
        {
            tbUser.SetAndSaveValue<int>("Pet", petId);
        }
    }

    /// <summary>
    /// 得到当前宠物的编号
    /// </summary>
    /// <returns></returns>
    public int GetPet()
    {
        //游戏里面宠物为0时 相当于没有宠物 主角身上没有宠物的时候就表示为0
        //所以不要给宠物0设定初始默认值
        return tbUser.GetInt("Pet");
    }

    /// <summary>
    /// 卸载宠物
    /// </summary>
    public void UnloadPet()
    {
        // Removes the Pet key from the saved table instead of storing a value.
        tbUser.DeleteAndSave("Pet");
    }

    /// <summary>
    /// 判断是否装备了该宠物
    /// </summary>
    /// <param name="pid"></param>
    /// <returns></returns>
    public bool EquipPet(int pid)
    {
        return pid == GetPet();
    }

    /// <summary>
    /// 获得IsFresh变量的值，并将其变化值存储到文件Data.xml中
    /// </summary>
    public bool IsFresh
    {
        get { return isFresh; }
        set 
        {   
            isFresh = value;
            // Written inverted, so true saves 0, and Init reads it back the same way.
            tbUser.SetAndSaveValue<int>("Fresh",isFresh?0:1);
        }
    }


    public bool FreshSign
    {
        get { return bFreshSign; }
        set
        {
            bFreshSign = value;
            tbUser.SetAndSaveValue<int>("FreshSign",bFreshSign?1:0);
        }
    }



    public bool IsFirstPlay
    {
        get { return isFirstPlay; }
        set 
        {
            isFirstPlay = value;
            tbUser.SetAndSaveValue<int>("FristPlay", isFirstPlay ? 1 : 0);
        }
    }

    /// <summary>
    /// 得到玩家的最好成绩，即距离
    /// </summary>
    /// <returns></returns>
    public int GetBestDistanceRecord()
    {
        return tbUser.GetInt("BestDistance");
    }

    /// <summary>
    /// 设置玩家的最好成绩，即距离
    /// </summary>
    /// <param name="distance"></param>
    public void SetBestDistanceRecord(int distance)
    {
        tbUser.SetAndSaveValue<int>("BestDistance", distance);
    }

    /// <summary>
    /// 得到玩家的最好成绩，即分数
    /// </summary>
    /// <returns></returns>
    public int GetBestScoreRecord()
    {
        return tbUser.GetInt("BestScore");
    }

    /// <summary>
    /// 设置玩家的最好成绩，即分数
    /// </summary>
    /// <param name="score"></param>
    public void SetBestScoreRecord(int score)
    {
        tbUser.SetAndSaveValue<int>("BestScore", score);
    }


    /// <summary>
    /// 设置免费领取次数
    /// </summary>
    /// <param name="count"></param>
    public void SetFreeReveiveCount(int count)
    {
        iFreeReveiveCount = count;
        tbUser.SetAndSaveValue<int>("FreeReveive", count);
    }

    /// <summary>
    /// 得到免费领取次数
    /// </summary>
    /// <returns></returns>
    public int GetFreeReveiveCount()
    {
        return tbUser.GetInt("FreeReveive");
    }

    /// <summary>
    /// 通过读取本地数据文件Player.xml，得到游戏引导的记录标志
    /// </summary>
    /// <returns></returns>
    public string GetTutorialRecord()
    {
        // The record string is cached after the first read, so later calls return the field. Edits
        // must go through the two methods below to keep the cache and the table matching.
        if (sTutoRecord == null)
        {
            sTutoRecord = tbUser.GetValue("Tutorial", string.Empty);
        }

        return sTutoRecord;
    }

    /// <summary>
    /// 设置游戏引导的某一项记录标志，并更新本地文件Player.xml
    /// </summary>
    /// <param name="tutoFlag">某一项记录标志</param>
    public void SetTutorialRecord(int tutoFlag)
    {
        sTutoRecord = GetTutorialRecord();

        // Flags are stored as slash-terminated tokens; for example, flag 3 adds Tuto_3/. The slash
        // keeps Tuto_1/ from matching inside Tuto_11/, and the Contains check keeps a flag from
        // being added twice.
        string record = "Tuto_" + tutoFlag + "/";
        if (!sTutoRecord.Contains(record))
        {
            sTutoRecord += record;
        }

        tbUser.SetAndSaveValue<string>("Tutorial", sTutoRecord);
    }

    /// <summary>
    /// 在游戏引导的记录中，去掉指定的记录
    /// </summary>
    /// <param name="record"></param>
    public void DelTutorialRecord(string record)
    {
        sTutoRecord = GetTutorialRecord();

        // record must be the full token, such as Tuto_3/. Replace removes every occurrence, and
        // the string is saved even when nothing matched.
        if (sTutoRecord.Contains(record))
        {
            sTutoRecord = sTutoRecord.Replace(record, string.Empty);
        }

        tbUser.SetAndSaveValue<string>("Tutorial", sTutoRecord);
    }

    /// <summary>
    /// 为新物品创建唯一编号
    /// </summary>
    /// <returns></returns>
    public ulong CreateUniqueID()
    {
        if (GameDataManager.DEBUG_MODE)
        {
            Debug.Log("Create a Unique id for a new item.");
        }
        // The table is saved right away so the issued id persists across sessions.
        ulong uid = tbUser.CreateUniqueID();
        tbUser.Save();
        return uid;
    }



    public bool IsFirstAttendance
    {
        get { return isFirstAttendance; }
        set
        {
            isFirstAttendance = value;
            tbUser.SetAndSaveValue<int>("FirstAttendance", isFirstAttendance ? 1 : 0);
        }
    }

    /// <summary>
    /// 设置玩家签到时间
    /// </summary>
    /// <param name="time"></param>
    public void SetAttendanceTime(DateTime time)
    {
        tbUser.SetAndSaveValue<string>("AttendanceTime", time.ToString());
    }

    /// <summary>
    /// 今天是否已经签到
    /// </summary>
    /// <returns></returns>
    public bool GetAttendanceToday()
    {
        string time = tbUser.GetValue("AttendanceTime");
        // An absent or empty time means the player has never signed in.
        if (time == null || time ==string.Empty || time.ToString()==string.Empty)
        {
            return false;
        }
        // Attendance resets at 06:00 each day. With a last attendance of yesterday 23:00, a check
        // at 07:00 returns false. The same record checked at 05:00 returns true, because today's
        // reset moment has not passed yet.
        DateTime dtTemp = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 6, 0, 0);
        DateTime dtThisTemp = Convert.ToDateTime(time);
        if (DateTime.Now > dtTemp && dtThisTemp < dtTemp)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 检查某种货币是否足够
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool IsCurrencyEnough(CurrencyType type, int num)
    {
        // Types other than Gold and Diamond always report not enough.
        switch (type)
        {
            case CurrencyType.Gold:
                if (iUserGold >= num) return true;
                break;
            case CurrencyType.Diamond:
                if (iUserDiamond >= num) return true;
                break;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// 扣除某种货币
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    public void ReduceCurrency(CurrencyType type, int num)
    {
        switch (type)
        {
            case CurrencyType.Gold:
                {
                    // When the balance is short, nothing is deducted and the call returns without
                    // reporting anything.
                    if (iUserGold >= num)
                    {
                        HandleGold(-num, true);
                    }
                }
                break;
            case CurrencyType.Diamond:
                {
                    if (iUserDiamond >= num)
                    {
                        HandleDiamond(-num, true);
                    }
                }
                break;
        }
    }

    public void SetVipRecevieTimes(int addTimes=1)
    {
        // Adds to the count rather than setting it. The default adds one, and a negative argument
        // lowers the count with no clamping.
        iVipReceiveTimes += addTimes;
        tbUser.SetAndSaveValue<int>("VipReceiveTimes", iVipReceiveTimes);
    }

    public RechargeData CurrentRechargeData
    {
        get { return currentRechargeData; }
        set { currentRechargeData = value; }
    }
    private RechargeData currentRechargeData = new RechargeData();


    /// <summary>
    /// 获取或设置视频广告观看和交互情况
    /// </summary>
    /// <value>The ad shoot finish code.</value>
    public int AdShootFinishCode
    {
        //AdShootFinishCode,视频广告观看和交互情况（1-0位：是否观看完毕，2-2位：是否领取奖励）
        get
        {
            // Defaults to 0 when the key is missing.
            return tbUser.GetInt("AdShootFinish",0);
        }
        set
        {
            tbUser.SetAndSaveValue<int>("AdShootFinish",value);
        }
    }
}
