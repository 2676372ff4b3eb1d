/*
 * Draws one lucky blessing at random from LuckyBlessingConfig's list, weighted by each entry's
 * probability, and applies it. Gold and score blessings pass their parameter to
 * MoneyAndScoreControll, while rebirth and life blessings add to counters exposed as properties.
 * Init must run before RandomBlessing, and the last drawn blessing stays in bless for
 * GetBlessDescription.
 */
using UnityEngine;

using System.Collections.Generic;

public class LuckyBlessingModule
{
    #region 单例模式的实现

    private static LuckyBlessingModule instance = null;
    public LuckyBlessingModule() { }

    public static LuckyBlessingModule GetInstance()
    {
        if (instance == null)
        {
            instance = new LuckyBlessingModule();
        }
        return instance;
    }

    #endregion

    private LuckyBlessing bless;
    private LuckyBlessingConfig luckyBlessingConfig;

    //辅助道具数量
    private int rebirthItemCount = 0;
    /// <summary>
    /// Both counters grow with each matching draw and are only reset when a caller assigns them
    /// through the properties.
    /// </summary>
    private int lifeItemCount = 0;

    public void Init()
    {
        luckyBlessingConfig = new LuckyBlessingConfig();
    }

    /// <summary>
    /// Each call replaces bless and applies the new blessing immediately.
    /// </summary>
    public void RandomBlessing()
    {
        int index = Choose(luckyBlessingConfig.LuckyBlessingList);

        bless = luckyBlessingConfig.LuckyBlessingList[index];

        HandleBless(bless);
    }

    private int Choose(List<LuckyBlessing> list)
    {
        // Scales a roll to the range 0 to 100, then subtracts each probability until the roll
        // falls inside an entry's band. For example, with probabilities 50, 30 and 20 and a roll
        // of 65: 65 is not below 50, so the roll becomes 15, and 15 < 30 returns index 1. If the
        // probabilities sum to less than the roll, the last index is returned.
        float v = UnityEngine.Random.value * 100;
        for (int i = 0; i < list.Count; i++)
        {
            if (v < list[i].probability)
            {
                return i;
            }
           v -= list[i].probability;
        }
        return list.Count - 1;
    }


    private void HandleBless(LuckyBlessing blessing)
    {
        switch (blessing.type)
        {
            case LuckyBlessingType.IncreaseGold:

                MoneyAndScoreControll.GetInstance().SetAdditionGoldByLucky(blessing.parameter);

                break;
            case LuckyBlessingType.IncreaseScore:

                MoneyAndScoreControll.GetInstance().SetAdditionSocreByLucky(blessing.parameter);

                break;
            case LuckyBlessingType.Rebirth:

                rebirthItemCount += blessing.parameter;

                break;
            case LuckyBlessingType.Life:

                lifeItemCount += blessing.parameter;

                break;
        }
    }

    //得到该幸运祝福的描述文字
    public string GetBlessDescription(LanguageManager.LanguageType type)
    {
        // Returns null until RandomBlessing has run at least once.
        if (bless == null)
            return null;

        if (type == LanguageManager.LanguageType.CHIJ)
            return bless.description_chij;

        else if (type == LanguageManager.LanguageType.CHIF)
            return bless.description_chif;

        else if (type == LanguageManager.LanguageType.ENG)
            return bless.description_eng;

        else if (type == LanguageManager.LanguageType.JAP)
            return bless.description_jap;

        else if (type == LanguageManager.LanguageType.KOR)
            return bless.description_kor;

        return null;
    }

    #region 属性

    public int RebirthItemCount
    {
        get
        {
            return rebirthItemCount;
        }
        set
        {
            rebirthItemCount = value;
        }
    }

    public int LifeItemCount
    {
        get
        {
            return lifeItemCount;
        }
        set
        {
            lifeItemCount = value;
        }
    }

    #endregion
}
