/*
 * Turns the number of reward boxes collected in a run into a prize. GetRewardBox counts boxes.
 * ProduceReward rolls how many fragments, active items and money units that count buys, and three
 * builders turn those numbers into per-id dictionaries that the getters and GetRewardItemList hand
 * out. All state lives in one lazily created singleton, so Init must run at the start of each run
 * to clear the last run's counts and lists. ProduceReward must run before the getters, which
 * otherwise return whatever the previous roll left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamingRewardModule
{
    /// <summary>
    /// Counts set by ProduceReward and read by the three Produce...List builders; ProduceReward
    /// sets all three to zero before each roll.
    /// </summary>
    private int FragmentNum;
    private int ActiveItemNum;
	private int MoneyNum;

	/// <summary>
	/// Boxes collected this run; it selects the branch in ProduceReward and the answer of
	/// CanGetBoxAgain.
	/// </summary>
	private int CurBoxCount;

    private Dictionary<int, int> RewardFragmentList = new Dictionary<int, int>();
    private Dictionary<ActiveItemType, int> RewardActiveItemList = new Dictionary<ActiveItemType, int>();
	private Dictionary<int, int> RewardMoneyList = new Dictionary<int, int>();
	/// <summary>
	/// Reused by GetRewardItemList on every call, so a list returned earlier is cleared and
	/// refilled by the next call.
	/// </summary>
	private List<BoxRewardItem> rewardItemList = new List<BoxRewardItem>();

    private static GamingRewardModule instance = null;
    /// <summary>
    /// Created on the first call and never replaced, so every caller shares the same counts and
    /// dictionaries.
    /// </summary>
    public static GamingRewardModule GetInstance()
    {
        if (instance == null)
        {
            instance = new GamingRewardModule();
        }
        return instance;
    }
	
    public void Init()
    {
        RewardFragmentList.Clear();
        RewardActiveItemList.Clear();
		RewardMoneyList.Clear ();
		rewardItemList.Clear ();
        FragmentNum = 0;
        ActiveItemNum = 0;
		MoneyNum = 0;
		CurBoxCount = 0;
    }

	public void GetRewardBox () {
		CurBoxCount++;
	}

    /// <summary>
    /// Money fills the box slots not spent on items and fragments. For example, with 6 boxes in
    /// Endless mode, no JeepFire pet and both rolls hitting, one active item and one fragment are
    /// awarded and MoneyNum is 6 - 2 = 4, later paid out as 40. Below 3 boxes only money is given,
    /// one unit per box.
    /// </summary>
    public void ProduceReward()
    {
        FragmentNum = 0;
        ActiveItemNum = 0;
		MoneyNum = 0;
		if (CurBoxCount < 3) {			// 1 2
			MoneyNum = CurBoxCount;
		} else if (CurBoxCount >= 3 && CurBoxCount < 5) {		// 3 4
			// With 3 or 4 boxes an active item needs both a 70% roll and Endless mode, and it
			// replaces one money unit.
			if (RandomValue(70) == 0 && ModeSelector.GetInstance().Mode == ParkourMode.Endless) {
				ActiveItemNum = 1;
				MoneyNum = CurBoxCount-1;
			}else{
				MoneyNum = CurBoxCount;
			}
			
		} else {
			// From 5 boxes the 70% roll grants an active item in any mode, but MoneyNum and
			// FragmentNum are set only inside the Endless branch.
			if (RandomValue(70) == 0) {    // 70% Reward
				
				ActiveItemNum = 1;
				if (ModeSelector.GetInstance().Mode == ParkourMode.Endless) {
					if(TeamManager.Instance.CheckPet(PetID.JeepFire)){
						// The JeepFire pet raises the fragment chance above the base 50% by its
						// skill value converted to an int; for example, num 10 gives 60%.
						if (RandomValue(50 + Convert.ToInt32(TeamManager.Instance.GetPetAddSkill().num)) == 0) {
							FragmentNum = 1;
							MoneyNum = CurBoxCount - 2;
						}else{
							MoneyNum = CurBoxCount - 1;
						}
					}else {
						if (RandomValue(50) == 0) {		// 50% Reward fragment
							FragmentNum = 1;
							MoneyNum = CurBoxCount - 2;
						}else{
							MoneyNum = CurBoxCount-1;
						}
					}
				} 
			}else{
				MoneyNum = CurBoxCount;
			}
		}

        ProduceRewardFragmentList();
        ProduceRewardActiveItemList();
		ProduceRewardMoneyItemList();
    }

    /// <summary>
    /// Returns 0 with about randomPercent% probability and 1 otherwise. value lies in [0,100]:
    /// below randomPercent it lands in the first bucket, and any other value ends in the second
    /// bucket or the fallback. A percent above 100 always yields 0.
    /// </summary>
    protected int RandomValue(int randomPercent)
    {
        List<int> random = new List<int>();
        random.Add(randomPercent);
        random.Add(100 - randomPercent);
        float value = UnityEngine.Random.value * 100;
        for (int i = 0; i < random.Count; i++)
        {
            if (value < random[i])
            {
                return i;
            }
            value -= random[i];
        }

        return random.Count - 1;
    }

    public void ProduceRewardFragmentList()
    {
        RewardFragmentList.Clear();
        // Maps a dense index 0..n-1 to each fragment id so that one can be drawn with
        // Random.Range, whose int upper bound is exclusive.
        Dictionary<int, int> temp = new Dictionary<int, int>();

        int index = 0;
        foreach (var fraggmentData in FragmentModule.GetInstance().FragmentDic)
        {
            temp.Add(index++, fraggmentData.Key);
        }

        for (int i = 0; i < FragmentNum; i++)
        {
            Fragment fragment = new Fragment();
            // Redraws until IsPlayerNeedTheFragment accepts the id, so the loop ends only when at
            // least one fragment in FragmentDic is wanted.
            do
            {
                fragment.id = temp[UnityEngine.Random.Range(0, index)];
            } while (!IsPlayerNeedTheFragment(fragment.id));

            if (!RewardFragmentList.ContainsKey(fragment.id))
            {
                // The first copy of an id is worth 2 while a LuckyHamburger passive item is held
                // and 1 otherwise; a repeat of the same id adds only 1.
                if (PassiveItemModule.GetInstance().ItemDataDic[PassiveItemType.LuckyHamburger].currentNum > 0)
                {
                    RewardFragmentList.Add(fragment.id, 2);
                }
                else
                {
                    RewardFragmentList.Add(fragment.id, 1);
                }
            }
            else
            {
                RewardFragmentList[fragment.id]++;
            }
        }
    }

    /// <summary>
    /// Rejects a fragment whose related active item is already at its max level, or whose
    /// FindCharacter check returns true. It always rejects 1102, 1103, 1105 and 1106 and accepts
    /// any other id.
    /// </summary>
    public bool IsPlayerNeedTheFragment(int FragmentId)
    {
        switch (FragmentId)
        {
            case 1011:
                if (ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.Magnet) ==
                    ActiveItemModule.Instance.GetMaxLevel(ActiveItemType.Magnet))
                {
                    return false;
                }
                break;
            case 1013:
                if (ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.ProtectiveCap) ==
                    ActiveItemModule.Instance.GetMaxLevel(ActiveItemType.ProtectiveCap))
                {
                    return false;
                }
                break;
            case 1014:
                if (ActiveItemModule.Instance.GetCurrentLevel(ActiveItemType.Aircraft) ==
                    ActiveItemModule.Instance.GetMaxLevel(ActiveItemType.Aircraft))
                {
                    return false;
                }
                break;
            case 1100:
                if (CharacterModule.Instance.FindCharacter(10001, 5))
                {
                    return false;
                }
                break;
            case 1101:
                if (CharacterModule.Instance.FindCharacter(10002, 5))
                {
                    return false;
                }
                break;
            case 1102:
                return false;
            case 1103:
                return false;
            case 1105:
                return false;
            case 1106:
                return false;
            default:
                break;
        }

        return true;
    }

    public void ProduceRewardActiveItemList()
    {
        RewardActiveItemList.Clear();
        for (int i = 0; i < ActiveItemNum; i++)
        {
            ActiveItem tempActtiveItem = new ActiveItem();
            // The int overload of Random.Range excludes _MaxType, so any type from Magnet up to
            // the one before _MaxType can be drawn.
            tempActtiveItem.itemType = (ActiveItemType)UnityEngine.Random.Range(Convert.ToInt32(ActiveItemType.Magnet),
                Convert.ToInt32(ActiveItemType._MaxType));
            if (!RewardActiveItemList.ContainsKey(tempActtiveItem.itemType))
            {
                if (PassiveItemModule.GetInstance().ItemDataDic[PassiveItemType.LuckyHamburger].currentNum > 0)
                {
                    RewardActiveItemList.Add(tempActtiveItem.itemType, 2);
                }
                else
                {
                    RewardActiveItemList.Add(tempActtiveItem.itemType, 1);
                }
            }
            else
            {
                RewardActiveItemList[tempActtiveItem.itemType]++;
            }
        }
    }

	/// <summary>
	/// All money goes under key 1 at 10 per unit; for example, MoneyNum 3 gives {1: 30}. With
	/// MoneyNum 0 the dictionary stays empty.
	/// </summary>
	public void ProduceRewardMoneyItemList()
	{
		RewardMoneyList.Clear ();
		for (int i = 0; i < MoneyNum; i++) {
			int num = 10;
			if (!RewardMoneyList.ContainsKey (1)) {
				RewardMoneyList.Add (1, num);
			} else {
				RewardMoneyList [1] += num;
			}
		}
	}

    /// <summary>
    /// The field is assigned only at its declaration, so this returns the live dictionary, which
    /// the next ProduceReward clears and refills.
    /// </summary>
    public Dictionary<int, int> GetRewardFramgentList()
    {
        if (RewardFragmentList != null)
        {
            return RewardFragmentList;
        }

        return null;
    }

    /// <summary>
    /// Returns the live dictionary in the same way as GetRewardFramgentList.
    /// </summary>
    public Dictionary<ActiveItemType, int> GetRewardActiveItemList()
    {
        if (RewardActiveItemList != null)
        {
            return RewardActiveItemList;
        }

        return null;
    }

	/// <summary>
	/// Returns the live dictionary in the same way as GetRewardFramgentList.
	/// </summary>
	public Dictionary<int, int> GetRewardMoneyList()
	{
		if (RewardMoneyList != null)
		{
			return RewardMoneyList;
		}

		return null;
	}

	/// <summary>
	/// Flattens fragments, then active items, then money into one list. The money entry is added
	/// only when the money dictionary holds its single key 1, and it uses id 0.
	/// </summary>
	public List<BoxRewardItem> GetRewardItemList()
	{
		rewardItemList.Clear ();
		foreach (KeyValuePair<int, int> item in RewardFragmentList) {
			BoxRewardItem bri = new BoxRewardItem();
			bri.type = GameRewardItemType.Fragment;
			bri.id = Convert.ToInt32(item.Key);
			bri.count = item.Value;
			rewardItemList.Add(bri);
		}

		foreach (KeyValuePair<ActiveItemType, int> item in RewardActiveItemList) {
			BoxRewardItem bri = new BoxRewardItem();
			bri.type = GameRewardItemType.Item;
			bri.id = Convert.ToInt32(item.Key);
			bri.count = item.Value;
			rewardItemList.Add(bri);
		}

		if (RewardMoneyList.Count == 1) {
			BoxRewardItem bri = new BoxRewardItem();
			bri.type = GameRewardItemType.Money1;
			bri.id = 0;
			bri.count = RewardMoneyList [1];
			rewardItemList.Add(bri);
		}

		return rewardItemList;
	}

	/// <summary>
	/// Returns false once 3 or more boxes are held; GetRewardBox itself does not check this.
	/// </summary>
	public bool CanGetBoxAgain() {
		if (CurBoxCount >= 3) {
			return false;
		}
		return true;
	}

	public int getCurBoxCount(){
		return CurBoxCount;
	}
}
