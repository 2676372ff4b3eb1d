/*
 * Keeps a per-day ledger of real-money recharges and gold and diamond spending in the encrypted
 * Recharge.xml save, mirrored in recordList. Load rebuilds the list by decrypting each item's
 * attributes and its child elements, which hold per-product purchase counts. Both add methods
 * either update the item whose date equals the given date or append a new one, writing the change
 * to the file. New items can trim the ledger to MaxRecordNum, and each add refreshes the matching
 * activity if it is open. The query methods sum over items whose date CheckDateValid accepts for
 * the given range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class RechargeRecord
{
    /// <summary>
    /// Caps the number of items kept in memory and on file; adding a 31st item triggers one
    /// removal.
    /// </summary>
    private const int MaxRecordNum = 30;//最大纪录条数
    private string filePath;
    public List<RechargeRecordItem> recordList = new List<RechargeRecordItem>();


    public RechargeRecord()
    {

    }

    /// <summary>
    /// 加载
    /// </summary>
    public void Load()
    {
        // Clearing first makes a reload replace the list, and with no file the ledger stays empty.
        recordList.Clear();

        // filePath is set only here, so Load must run before either add method writes.
        filePath = XmlUtility.GetLocalPath("Recharge.xml");

        if (File.Exists(filePath))
        {
            XmlNodeList nodelist = XmlUtility.GetItemFromXml(filePath);

            foreach (XmlElement xe in nodelist)
            {
                RechargeRecordItem rrt = new RechargeRecordItem();

                rrt.uid = UInt64.Parse(BaseTable.DecryptDES(xe.GetAttribute("Uid"), "CHANGEME"));
                rrt.date = Convert.ToDateTime(BaseTable.DecryptDES(xe.GetAttribute("Date"), "CHANGEME"));
                rrt.money = float.Parse(BaseTable.DecryptDES(xe.GetAttribute("Money"), "CHANGEME"));
                // UseGold and UseDiamond go through CommonFuns.ToInt. Uid, Money and the child
                // values use the Parse methods, which throw on malformed text.
                rrt.useGold = CommonFuns.ToInt(BaseTable.DecryptDES(xe.GetAttribute("UseGold"), "CHANGEME"));
                rrt.useDiamond = CommonFuns.ToInt(BaseTable.DecryptDES(xe.GetAttribute("UseDiamond"), "CHANGEME"));

                foreach (XmlElement xel in xe.ChildNodes)
                {
                    int Id = int.Parse(BaseTable.DecryptDES(xel.GetAttribute("Id"),"CHANGEME"));
                    // If one item repeats a product id, only the first count is kept.
                    if (!rrt.moreInfo.ContainsKey(Id))
                    {
                        rrt.moreInfo.Add(Id, int.Parse(BaseTable.DecryptDES(xel.GetAttribute("Count"), "CHANGEME")));
                    }
                }

                recordList.Add(rrt);
            }
        }
    }


    /// <summary>
    /// 增加充值记录
    /// </summary>
    /// <param name="date"></param>
    /// <param name="cashProductId"></param>
    /// <param name="money"></param>
    public void AddRechargeRecord(DateTime date, int cashProductId, float money)
    {
        // Items match on exact DateTime equality, so purchases merge into one day only when
        // callers pass the same granularity, such as a date with no time part.
        RechargeRecordItem rrt = recordList.Find(o => (o.date == date));
        if (rrt != null)
        {
            // Example: an item with 6.0 money and product 5 counted once, plus a 3.0 purchase of
            // product 5, becomes 9.0 money with a count of 2. Only Money and that product's child
            // entry are rewritten.
            rrt.money += money;
            if (!rrt.moreInfo.ContainsKey(cashProductId))
            {
                rrt.moreInfo.Add(cashProductId, 1);
            }
            else
            {
                rrt.moreInfo[cashProductId]++;
            }

            Hashtable attrTable = CreateTable(KvPair("Money", rrt.money));
            Hashtable childTable = CreateTable(KvPair("Id", cashProductId), KvPair("Count", rrt.moreInfo[cashProductId]));
            XmlUtility.UpdateAttrToItem(filePath, rrt.uid, attrTable, childTable);
        }
        else
        {
            RechargeRecordItem rechargeRecordItem = new RechargeRecordItem();
            rechargeRecordItem.date = date;
            // CreateUniqueID saves the user table, so uids stay distinct across sessions.
            rechargeRecordItem.uid = PlayerModule.Instance.CreateUniqueID();
            rechargeRecordItem.money = money;
            rechargeRecordItem.moreInfo.Add(cashProductId, 1);

            recordList.Add(rechargeRecordItem);

            Hashtable attrTable = CreateTable(KvPair("Uid", rechargeRecordItem.uid), KvPair("Date", rechargeRecordItem.date), KvPair("Money", rechargeRecordItem.money), KvPair("UseGold", 0), KvPair("UseDiamond", 0));
            Hashtable childTable = CreateTable(KvPair("Id", cashProductId), KvPair("Count", rechargeRecordItem.moreInfo[cashProductId]));
            XmlUtility.AddItemToXml(filePath, attrTable, childTable);

            // Sort uses RechargeRecordItem's own ordering. The item that sorts first is removed
            // from both the file, matched by its Uid, and the list.
            if (recordList.Count > MaxRecordNum)
            {
                recordList.Sort();
                RechargeRecordItem itemTemp = recordList[0];
                XmlUtility.DelItemByAttr(filePath, "Uid", itemTemp.uid.ToString());
                recordList.RemoveAt(0);
            }
        }

        //是否开启累计充值活动
        if (ActivityModule.Instance.IsActivityOpen(ActivityType.TotalRencharge))
        {
            TotalRechargeActivity totalRechargeActivity = ActivityModule.Instance.GetActivity<TotalRechargeActivity>(ActivityType.TotalRencharge);
            totalRechargeActivity.Refresh();
        }
    }

    /// <summary>
    /// 增加消耗记录
    /// </summary>
    /// <param name="date"></param>
    /// <param name="type"></param>
    /// <param name="count"></param>
    public void AddConsumeCurrency(DateTime date,ConsumeType type,int count)
    {
        RechargeRecordItem rrt = recordList.Find(o => (o.date == date));
        if (rrt != null)
        {
            // Types other than UseGold and UseDiamond leave an existing item untouched.
            if(type==ConsumeType.UseGold)
            {
                rrt.useGold += count;
                XmlUtility.UpdateAttrToItem(filePath, rrt.uid, CreateTable(KvPair("Uid", rrt.uid), KvPair("UseGold", rrt.useGold)));    
            }
            else if (type == ConsumeType.UseDiamond)
            {
                rrt.useDiamond += count;
                XmlUtility.UpdateAttrToItem(filePath, rrt.uid, CreateTable(KvPair("Uid", rrt.uid), KvPair("UseDiamond", rrt.useDiamond)));
            }
        }
        else
        {
            RechargeRecordItem rechargeRecordItem = new RechargeRecordItem();
            rechargeRecordItem.date = date;
            rechargeRecordItem.uid = PlayerModule.Instance.CreateUniqueID();

            recordList.Add(rechargeRecordItem);

            // A new item is always added to the list, but only the gold and diamond branches write
            // it to the file.
            if(type==ConsumeType.UseGold)
            {
                rechargeRecordItem.useGold += count;
                XmlUtility.AddItemToXml(filePath, CreateTable(KvPair("Uid", rechargeRecordItem.uid), KvPair("Date", rechargeRecordItem.date), KvPair("Money", 0), KvPair("UseGold", rechargeRecordItem.useGold), KvPair("UseDiamond", 0)));
            }
            else if(type==ConsumeType.UseDiamond)
            {
                rechargeRecordItem.useDiamond += count;
                XmlUtility.AddItemToXml(filePath, CreateTable(KvPair("Uid", rechargeRecordItem.uid), KvPair("Date", rechargeRecordItem.date), KvPair("Money", 0), KvPair("UseGold", 0), KvPair("UseDiamond", rechargeRecordItem.useDiamond)));
            }
            

            if (recordList.Count > MaxRecordNum)
            {
                recordList.Sort();
                RechargeRecordItem itemTemp = recordList[0];
                XmlUtility.DelItemByAttr(filePath, "Uid", itemTemp.uid.ToString());
                recordList.RemoveAt(0);
            }
        }

        //是否开启累计消费活动
        if (ActivityModule.Instance.IsActivityOpen(ActivityType.TotalConsume))
        {
            TotalConsumeActivity totalConsumeActivity = ActivityModule.Instance.GetActivity<TotalConsumeActivity>(ActivityType.TotalConsume);
            totalConsumeActivity.Refresh();
        }
    }

    /// <summary>
    /// 计算某一时间段内容的总消耗
    /// </summary>
    /// <param name="startDate"></param>
    /// <param name="endDate"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public int CalConsumeCurrency(DateTime startDate, DateTime endDate, ConsumeType type)
    {
        int result = 0;
        foreach(RechargeRecordItem item in recordList)
        {
            // Each matching item adds only the counter for the requested type, so any other type
            // yields 0.
            if (CommonFuns.CheckDateValid(item.date, startDate, endDate))
            {
                if(type==ConsumeType.UseGold)
                {
                    result += item.useGold;
                }
                else if(type==ConsumeType.UseDiamond)
                {
                    result += item.useDiamond;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 计算某一时间段内的总收益
    /// </summary>
    /// <param name="startDate"></param>
    /// <param name="endDate"></param>
    /// <returns></returns>
    public float CalRechargeMoney(DateTime startDate,DateTime endDate)
    {
        float result = 0;
        foreach(RechargeRecordItem item in recordList)
        {
            if(CommonFuns.CheckDateValid(item.date,startDate,endDate))
            {
                result += item.money;
            }
        }
        return result;
    }

    /// <summary>
    /// 获取某个时间段的订单总量
    /// </summary>
    /// <param name="startDate"></param>
    /// <param name="endDate"></param>
    /// <param name="cashProductId"></param>
    /// <returns></returns>

    public int GetOrderCount(DateTime startDate,DateTime endDate,int cashProductId)
    {
        int result = 0;
        foreach(RechargeRecordItem item in recordList)
        {
            if(CommonFuns.CheckDateValid(item.date,startDate,endDate))
            {
                // Days without the product add nothing. The result is the total number of
                // purchases of that product across the range.
                if (item.moreInfo.ContainsKey(cashProductId))
                {
                    result += item.moreInfo[cashProductId];
                }
            }
        }
        return result;
    }

    private KeyValuePair<string, object> KvPair(string key, object value)
    {
        return new KeyValuePair<string, object>(key, value);
    }

    private Hashtable CreateTable(params KeyValuePair<string, object>[] pars)
    {
        Hashtable _table = new Hashtable();
        foreach(KeyValuePair<string, object> pair in pars)
        {
            // Hashtable.Add throws on a repeated key, so each pair passed in needs a distinct
            // name.
            _table.Add(pair.Key, pair.Value);
        }
        return _table;
    }
}
