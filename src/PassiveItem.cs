/*
 * Holds one passive upgrade's definition as PassiveItemConfig reads it from the bundled XML. It
 * carries names and descriptions per language, an icon, a duration kind, an effect parameter, a
 * purchase cap, and a price with its currency.
 */
using UnityEngine;

/// <summary>
/// 代表一个被动道具
/// </summary>
public class PassiveItem
{
    #region 数据

    //物品所属类型
    public PassiveItemType itemType;

    //名称
    public string name_chij;
    public string name_chif;
    public string name_eng;
    public string name_jap;
    public string name_kor;

    //图标名称
    public string iconName;

    //描述文字
    public string description_chij;
    public string description_chif;
    public string description_eng;
    public string description_jap;
    public string description_kor;

    //持续类型
    public DurationType duration;

    //参数
    public int parameter;

    //最大购买数量
    public int maxNum;

    //价格
    public int price;
    public CurrencyType currencyType;

    #endregion
}
