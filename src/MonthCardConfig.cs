/*
 * Parses the monthly-card reward table from bundled XML and keeps three values in PlayerPrefs: the
 * last landing time, the remaining card days and a first-landing flag. The constructor parses
 * first and then loads the prefs. On each load, the stored day count is reduced by the whole days
 * that passed since the last landing. Lookups go through a dictionary keyed by card ID, and a flat
 * list gathers every reward of every card. The public properties write through to PlayerPrefs,
 * while the public fields can be set without saving.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System;

public class MonthCardIdAndCount
{
    public int monthCardRewardId;
    public int monthCardRewardCount;
}

/// <summary>
/// 月卡数据内单条数据.
/// </summary>
public class MonthCardData
{
    public int id;
    public  Dictionary<int, MonthCardIdAndCount> monthCardDic;
}

public class MonthCardConfig
{
    /// <summary>
    /// Holds the IDs split from the most recent RewardId element, so that the following RewardCount
    /// can pair its counts with them by position. The array is shared across cards rather than
    /// reset per card.
    /// </summary>
    string[] tempItemId = new string[10];

    Dictionary<int,MonthCardData> MonthCardsData = new Dictionary<int,MonthCardData>();
    List<MonthCardIdAndCount> MonthCardList = new List<MonthCardIdAndCount>();

    public int monthCardDays;
    public string lastLandingTime;
    public int firstLanding;

    public MonthCardConfig()
    {
        ParseConfig();
        LoadPlayerPrefs();
    }

    void ParseConfig()
    {
        MonthCardsData.Clear();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        TextAsset textAsset = null;
        textAsset = Resources.Load("Xml/MonthCard") as TextAsset;
        xmlDoc.LoadXml(textAsset.text);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("Data").ChildNodes;
        foreach (XmlElement element in nodeList)
        {
            MonthCardData monthCardData = new MonthCardData();
            Dictionary<int, MonthCardIdAndCount> monthCardDic = new Dictionary<int, MonthCardIdAndCount>();

            foreach (XmlElement el in element)
            {
                if (el.Name == "ID")
                {
                    monthCardData.id = int.Parse(el.InnerText);
                }
                else if (el.Name == "RewardId")
                {
                    // Reward IDs and counts are parallel comma lists: RewardId "3,5" with
                    // RewardCount "100,2" gives reward 3 with count 100 and reward 5 with count 2.
                    // RewardId must come before RewardCount, and a repeated ID is stored once and
                    // takes the count at its last position.
                    string[] tt = el.InnerText.Split(',');
                    this.tempItemId = tt;
                    for (int i = 0; i < tt.Length; i++)
                    {
                        if (!monthCardDic.ContainsKey(int.Parse(tt[i])))
                        {
                            MonthCardIdAndCount monthCard = new MonthCardIdAndCount();
                            monthCard.monthCardRewardId = int.Parse(tt[i]);

                            monthCardDic.Add(int.Parse(tt[i]), monthCard);
                        }
                    }
                }
                else if (el.Name == "RewardCount")
                {
                    string[] ti = el.InnerText.Split(',');
                    for (int i = 0; i < ti.Length; i++)
                    {
                        monthCardDic[int.Parse(tempItemId[i])].monthCardRewardCount = int.Parse(ti[i]);
                    }
                }
            }
            monthCardData.monthCardDic = monthCardDic;
            // A later card that repeats an ID is left out of the dictionary, though the loop below
            // still appends its rewards to MonthCardList.
            if (!MonthCardsData.ContainsKey(monthCardData.id))
            {
                MonthCardsData.Add(monthCardData.id, monthCardData);
            }
            foreach (int Key in monthCardDic.Keys)
            {
                MonthCardList.Add(monthCardDic[Key]);
            }
        }
    }

    public MonthCardData GetMonthCardDataById(int Id)
    {
        if (MonthCardsData.ContainsKey(Id))
        {
            return MonthCardsData[Id];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int,MonthCardData> GetMonthCardDataDic
    {
        get 
        {
            return MonthCardsData;
        }
    }

    public List<MonthCardIdAndCount> GetRewardIdAndCountList
    {
        get 
        {
            return MonthCardList;
        }
    }

    /// <summary>
    /// 读取PlayerPrefs
    /// </summary>
    public void LoadPlayerPrefs()
    {
        
        // On first run each key is seeded (now, zero days, zero flag), and the matching field
        // keeps its default until the next load.
        if (PlayerPrefs.HasKey("lastLandingTime"))
        {
            lastLandingTime = PlayerPrefs.GetString("lastLandingTime");
        }
        else
        {
            PlayerPrefs.SetString("lastLandingTime", DateTime.Now.ToString());
        }

        if (PlayerPrefs.HasKey("monthCardDays"))
        {
            // time1 is today at 23:59:59, and dd is its absolute distance from the stored landing
            // time. Days counts whole days, so a landing yesterday at 10:00 gives 1 day 13:59 and
            // Days 1, which subtracts nothing. A landing three days earlier at 10:00 gives Days 3
            // and subtracts 2.
            DateTime time1 = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,23,59,59);
            DateTime time2 = Convert.ToDateTime(LastLandingTime);

            TimeSpan t = new TimeSpan(time1.Ticks);
            TimeSpan d = new TimeSpan(time2.Ticks);

            TimeSpan dd = t.Subtract(d).Duration();

            if (dd.Days >= 1)
            {
                // Going through the property saves the reset flag. The reduced day count below is
                // only held in the field and is not written back here.
                FirstLanding = 0;
                monthCardDays = PlayerPrefs.GetInt("monthCardDays")-(dd.Days-1);
                if (monthCardDays < 0)
                {
                    monthCardDays = 0;
                }
            }
            else
            {
                monthCardDays = PlayerPrefs.GetInt("monthCardDays");
            }
        }
        else
        {
            PlayerPrefs.SetInt("monthCardDays",0);
        }

        if (PlayerPrefs.HasKey("firstLanding"))
        {
            firstLanding = PlayerPrefs.GetInt("firstLanding");
        }
        else
        {
            PlayerPrefs.SetInt("firstLanding", 0);
        }
    }

    public int MonthCardDays
    {
        get
        {
            return monthCardDays;
        }
        set 
        {
            monthCardDays = value;
            if (monthCardDays < 0)
            {
                monthCardDays = 0;
            }
            PlayerPrefs.SetInt("monthCardDays",monthCardDays);
        }
    }

    public string LastLandingTime
    {
        get 
        {
            return lastLandingTime;
        }
        set 
        {
            lastLandingTime = value;
            PlayerPrefs.SetString("lastLandingTime", lastLandingTime);
        }
    }

    public int FirstLanding
    {
        get 
        {
            return firstLanding;
        }
        set 
        {
            firstLanding = value;
            PlayerPrefs.SetInt("firstLanding", firstLanding);
        }
    }
}
