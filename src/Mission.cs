/*
 * Tracks a three-star mission. Init copies each star's condition data into Condition objects keyed
 * by star number. Each Check tests the conditions of the current star, and when all pass it fires
 * that star's delegate and moves to the next star. After the third star the mission counts as
 * complete and Check keeps returning true. GameReady and GameComplete set the static
 * Condition.ReachEndline flag shared by all Condition objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mission
{
    public delegate void StarTargetDone();
    public StarTargetDone Target1Done;
    public StarTargetDone Target2Done;
    public StarTargetDone Target3Done;
    public MissionData data;
    private bool bComplete = false;
    /// <summary>
    /// The star being worked on, from 1 to 3; it becomes 4 after the third star.
    /// </summary>
    private int iTargetStar=1;
    private Dictionary<int, List<Condition>> conditions = new Dictionary<int, List<Condition>>();
    public Mission()
    {
    }
    public void Init(MissionData data)
    {
        this.data = data;
        iTargetStar = 1;
        InitCondition();
    }
    /// <summary>
    /// Awards at most one star per call, even if the next star's conditions already hold, and
    /// returns false until the third star is reached.
    /// </summary>
    public bool Check()
    {
        if (!bComplete)
        {
            foreach(Condition condition in conditions[iTargetStar])
            {
                if(!condition.Check())
                {
                    return bComplete;
                    
                }                
            }
            //完成
            OnStarAchieve();
        }
        return bComplete;
    }
    /// <summary>
    /// Target1Done to Target3Done are invoked directly, so each must be assigned before Check can
    /// award that star.
    /// </summary>
    private void OnStarAchieve()
    {
        switch (iTargetStar)
        {
            case 1:
                Target1Done();
                break;
            case 2:
                Target2Done();
                break;
            case 3:
                Target3Done();
                bComplete = true;
                break;
            default:
                break;
        }
        iTargetStar++;
    }
    private void InitCondition()
    {
        // Each star key in the data gets one Condition per entry. The dictionary is not cleared,
        // so a second Init on the same instance appends to the existing lists.
        foreach(int i in data.conditions.Keys)
        {
            if(!conditions.ContainsKey(i))conditions.Add(i,new List<Condition>());
            foreach (MissionData.ConditionData condition in data.conditions[i])
            {
                Condition con=null;
                {
                    con= new Condition(condition.needCount, condition.eventType);
                }
                
                conditions[i].Add(con);
            }

        }
    }
    /// <summary>
    /// Shows the progress text of the current star's first condition, or the completion text once
    /// all three stars are done.
    /// </summary>
    public string GetTargetDesc()
    {
        if (iTargetStar < 4) return conditions[iTargetStar][0].GetProgress();
        else return "目标完成！";
    }
    public int GetProgress()
    {
        return conditions[1][0].GetNowCount();
    }
    public TargetCondition GetTarget(int star)
    {
        TargetCondition target=new TargetCondition();
        if (conditions.ContainsKey(star))
        {
            if(conditions[star].Count!=0)return conditions[star][0].target;
        }
        return target;
    }
    /// <summary>
    /// Stars earned so far: iTargetStar - 1, for example 2 while working on star 3, and 3 once
    /// complete.
    /// </summary>
    public int GetStar()
    {
        if (iTargetStar > 3) return 3;
        return iTargetStar - 1;
    }
    public int GetTargetDistance()
    {
        // 600 units per map after the first; for example, 4 maps give 1800.
        return (data.mapList.Count - 1) * 600;
    }
    public void GameReady()
    {
        Condition.ReachEndline = false;
    }
    public void GameComplete()
    {
        Condition.ReachEndline = true;
    }

}
