/*
 * Serves as a singleton front for passive upgrades. Init creates the PassiveItemConfig, after
 * which queries read its itemDataDic, and buy or add calls change a count and save it through
 * UpdateData. Both buy and add keep the count within the item's maxNum.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// 被动道具管理器，用于管理所有获得的被动道具
/// </summary>
public class PassiveItemModule
{
    #region 单例模式

    //实例类
    private static PassiveItemModule instance = null;
    public PassiveItemModule() { }

    public static PassiveItemModule GetInstance()
    {
        if (instance == null)
        {
            instance = new PassiveItemModule();
        }
        return instance;
    }

    #endregion

    //对应配置信息
    private PassiveItemConfig passiveItemConfig;
   
    /// <summary>
    /// Must run before any other member, because ItemDataDic reads passiveItemConfig.
    /// </summary>
    public void Init()
    {
        passiveItemConfig = new PassiveItemConfig();     
    }

    #region Funs

    // 检查该被动道具是否是已购买，先确认道具是否存在在动态拥有表中（即已购买）
    public bool IsPassiveItem(PassiveItemType type)
    {
        // Tests only whether the type has a save entry. A new save seeds every enum value, so this
        // is true even at count 0.
        if (ItemDataDic.ContainsKey(type))
        {
            return true;
        }

        return false;
    }

    //得到物品
    public PassiveItem GetPassiveItem(PassiveItemType type)
    {
        if (ItemDataDic.ContainsKey(type))
        {
            return ItemDataDic[type].item;
        }

        return null;
    }

    //是否已购满
    public bool IsPurchased(PassiveItemType type)
    {
        // Counts as full only when the count equals maxNum exactly.
        if (ItemDataDic.ContainsKey(type) && ItemDataDic[type].currentNum == ItemDataDic[type].item.maxNum)
        {
            return true;
        }
        return false;
    }

    //购买物品
    public void BuyPassiveItem(PassiveItemType type)
    {
        if (!ItemDataDic.ContainsKey(type))
            return;

        // For example, with maxNum 3 and a count of 3, num becomes 4, which is above the cap, so
        // nothing changes and nothing is saved. No currency is handled in this method.
        int num = ItemDataDic[type].currentNum + 1;

        if (num > ItemDataDic[type].item.maxNum)
            return;

        if (ItemDataDic.ContainsKey(type))
        {
            ItemDataDic[type].currentNum++;

            passiveItemConfig.UpdateData(ItemDataDic[type]);        
        }
    }

    //增加物品
    public void AddPassiveItem(PassiveItemType type, int count = 1)
    {
        if (!ItemDataDic.ContainsKey(type))
            return;

        // Excess is clamped rather than rejected: a count of 2 plus 5 with maxNum 3 stores 3.
        // There is no lower bound, so a negative count reduces the total.
        int num = ItemDataDic[type].currentNum + count;

        if (num > ItemDataDic[type].item.maxNum)
            num = ItemDataDic[type].item.maxNum;

        if (ItemDataDic.ContainsKey(type))
        {
            ItemDataDic[type].currentNum = num;

            passiveItemConfig.UpdateData(ItemDataDic[type]);
        }
    }

    #endregion

    #region 属性

    //得到动态拥有表
    public Dictionary<PassiveItemType, PassiveItemData> ItemDataDic
    {
        // Returns the live dictionary from the config object, and throws if Init has not run.
        get { return passiveItemConfig.itemDataDic; }
    }

    #endregion

    public string GetItemName(PassiveItemType type)
    {
        return passiveItemConfig.GetItemName(type);
    }
}
