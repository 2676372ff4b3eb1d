/*
 * Turns reward records into grants. The public entry points pass each type and amount to
 * AddReward, which compares the type string against currency names, active item names, alternative
 * spellings and fixed names, then calls PlayerModule, ActiveItemModule, FragmentModule or
 * PetModule to grant it. GetSingleRewardName maps the same strings to display names through those
 * modules, config lookups and LanguageManager.
 */
using System.Collections.Generic;

public class RewardTools {
  /// <summary>
  /// Grants every value in the dictionary and does not use the keys; an empty dictionary only logs
  /// a notice.
  /// </summary>
  public static void AddRewardInfo(Dictionary<string, RewardInfo> rewardDic) {
    if (rewardDic.Count == 0) {
      UnityEngine.Debug.Log("當前獎勵為空！");
    }
    foreach (string key in rewardDic.Keys) {
      AddReward(rewardDic[key].type, rewardDic[key].num);
    }
  }

  /// <summary>
  /// Expects a non-null list whose entries are also non-null, since each entry's fields are read
  /// directly.
  /// </summary>
  public static void AddRewardInfo(List<RewardInfo> rewardList) {
    for (int index = 0; index < rewardList.Count; index++) {
      AddReward(rewardList[index].type, rewardList[index].num);
    }
  }

  /// <summary>
  /// A null entry is skipped with no effect.
  /// </summary>
  public static void AddSingleRewardInfo(RewardInfo info) {
    if (info == null) {
      return;
    }
    AddReward(info.type, info.num);
  }

  /// <summary>
  /// Compares rewardName case-sensitively with each name in turn and acts on the first match. Enum
  /// names come from ToString, so Magnet plus "Fragment" matches "MagnetFragment" and adds
  /// rewardNum Magnet fragments. An unmatched name grants nothing and logs nothing.
  /// </summary>
  private static void AddReward(string rewardName, int rewardNum) {
    if (rewardName.Equals(CurrencyType.Gold.ToString())) {
      PlayerModule.Instance.HandleGold(rewardNum, true);
    } else if (rewardName.Equals(CurrencyType.Diamond.ToString())) {
      PlayerModule.Instance.HandleDiamond(rewardNum, true);
    } else if (rewardName.Equals(ActiveItemType.Magnet.ToString())) {
      ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Magnet, rewardNum);
    } else if (rewardName.Equals("Shield")) {
      ActiveItemModule.Instance.AddActiveItem(ActiveItemType.ProtectiveCap, rewardNum);
    } else if (rewardName.Equals(ActiveItemType.ProtectiveCap.ToString())) {
      ActiveItemModule.Instance.AddActiveItem(ActiveItemType.ProtectiveCap, rewardNum);
    } else if (rewardName.Equals("Spinage")) {
      ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Spinach, rewardNum);
    } else if (rewardName.Equals(ActiveItemType.Spinach.ToString())) {
      ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Spinach, rewardNum);
    } else if (rewardName.Equals("Plane")) {
      ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Aircraft, rewardNum);
    } else if (rewardName.Equals(ActiveItemType.Aircraft.ToString())) {
      ActiveItemModule.Instance.AddActiveItem(ActiveItemType.Aircraft, rewardNum);
    } else if (rewardName.Equals(ActiveItemType.Magnet.ToString() + "Fragment")) {
      ActiveItemModule.Instance.AddFragment(ActiveItemType.Magnet, rewardNum);
    } else if (rewardName.Equals("ShieldFragment")) {
      ActiveItemModule.Instance.AddFragment(ActiveItemType.ProtectiveCap, rewardNum);
    } else if (rewardName.Equals(ActiveItemType.ProtectiveCap.ToString() + "Fragment")) {
      ActiveItemModule.Instance.AddFragment(ActiveItemType.ProtectiveCap, rewardNum);
    } else if (rewardName.Equals("SpinageFragment")) {
      ActiveItemModule.Instance.AddFragment(ActiveItemType.Spinach, rewardNum);
    } else if (rewardName.Equals(ActiveItemType.Spinach.ToString() + "Fragment")) {
      ActiveItemModule.Instance.AddFragment(ActiveItemType.Spinach, rewardNum);
    } else if (rewardName.Equals("PlaneFragment")) {
      ActiveItemModule.Instance.AddFragment(ActiveItemType.Aircraft, rewardNum);
    } else if (rewardName.Equals(ActiveItemType.Aircraft.ToString() + "Fragment")) {
      ActiveItemModule.Instance.AddFragment(ActiveItemType.Aircraft, rewardNum);
    } else if (rewardName.Equals("PopeyeFragment")) {
      FragmentModule.GetInstance().AddFragment(1100, rewardNum);
    } else if (rewardName.Equals("CaptainFragment")) {
      FragmentModule.GetInstance().AddFragment(1101, rewardNum);
    } else if (rewardName.Equals("BowFragment") || rewardName.Equals("CowboyFragment")) {
      FragmentModule.GetInstance().AddFragment(1102, rewardNum);
    } else if (rewardName.Equals("AmericanFragment")) {
      FragmentModule.GetInstance().AddFragment(1103, rewardNum);
    } else if (rewardName.Equals("LolFragment")) {
      FragmentModule.GetInstance().AddFragment(1105, rewardNum);
    } else if (rewardName.Equals("SuperManFragment")) {
      FragmentModule.GetInstance().AddFragment(1106, rewardNum);
    } else if (rewardName.Equals("PetJeep")) {
      RewardPet(20001);
    } else if (rewardName.Equals("FirePetJeep")) {
      RewardPet(20002);
    } else if (rewardName.Equals("IcePetJeep")) {
      RewardPet(20003);
    } else if (rewardName.Equals("MuzzyPetBee")) {
      RewardPet(20004);
    } else if (rewardName.Equals("SweetPetBee")) {
      RewardPet(20005);
    } else if (rewardName.Equals("DivingPetJeep")) {
      RewardPet(20006);
    } else if (rewardName.Equals("ReviveTimes")) {
      // Unlike the other calls, this one takes the flag before the amount.
      PlayerModule.Instance.HandleReviveTimes(true, rewardNum);
    }
  }

  /// <summary>
  /// Adds the pet only if it is not owned yet, so a repeated pet reward has no effect. Only after a
  /// new pet is added does it check whether every pet is now owned and, if so, run the two
  /// gift-success calls.
  /// </summary>
  private static void RewardPet(int petid) {
    if (!PetModule.Instance.HasPet(petid)) {
      PetModule.Instance.AddItem(petid, 1);
      if (UISystem.Instance.petUIMgr.HaveAllPet()) {
        UISystem.Instance.petGiftUIMgr.BuySuccess();
        UISystem.Instance.petUIMgr.GetPetGiftSuccess();
      }
    }
  }

  /// <summary>
  /// Returns the display name for a reward type using the same spellings as AddReward, or the empty
  /// string for any type not listed. All fragment names come from the fragment config by fixed id,
  /// including the active-item fragments that AddReward grants through ActiveItemModule.
  /// </summary>
  public static string GetSingleRewardName(string type) {
    string name = string.Empty;
    if (type.Equals(CurrencyType.Gold.ToString())) {
      name = CommonFuns.GetCurrencyPhysicalName(CurrencyType.Gold);
    } else if (type.Equals(CurrencyType.Diamond.ToString())) {
      name = CommonFuns.GetCurrencyPhysicalName(CurrencyType.Diamond);
    } else if (type.Equals(ActiveItemType.Magnet.ToString())) {
      name = ActiveItemModule.Instance.GetItemName(ActiveItemType.Magnet);
    } else if (type.Equals("Shield")) {
      name = ActiveItemModule.Instance.GetItemName(ActiveItemType.ProtectiveCap);
    } else if (type.Equals(ActiveItemType.ProtectiveCap.ToString())) {
      name = ActiveItemModule.Instance.GetItemName(ActiveItemType.ProtectiveCap);
    } else if (type.Equals("Spinage")) {
      name = ActiveItemModule.Instance.GetItemName(ActiveItemType.Spinach);
    } else if (type.Equals(ActiveItemType.Spinach.ToString())) {
      name = ActiveItemModule.Instance.GetItemName(ActiveItemType.Spinach);
    } else if (type.Equals("Plane")) {
      name = ActiveItemModule.Instance.GetItemName(ActiveItemType.Aircraft);
    } else if (type.Equals(ActiveItemType.Aircraft.ToString())) {
      name = ActiveItemModule.Instance.GetItemName(ActiveItemType.Aircraft);
    } else if (type.Equals(ActiveItemType.Magnet.ToString() + "Fragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1011);
    } else if (type.Equals("ShieldFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1013);
    } else if (type.Equals(ActiveItemType.ProtectiveCap.ToString() + "Fragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1013);
    } else if (type.Equals("SpinageFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1012);
    } else if (type.Equals(ActiveItemType.Spinach.ToString() + "Fragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1012);
    } else if (type.Equals("PlaneFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1014);
    } else if (type.Equals(ActiveItemType.Aircraft.ToString() + "Fragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1014);
    } else if (type.Equals("PopeyeFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1100);
    } else if (type.Equals("CaptainFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1101);
    } else if (type.Equals("CowboyFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1102);
    } else if (type.Equals("BowFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1102);
    } else if (type.Equals("SuperManFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1106);
    } else if (type.Equals("AmericanFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1103);
    } else if (type.Equals("LolFragment")) {
      name = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(1105);
    } else if (type.Equals("ReviveTimes")) {
      name = LanguageManager.Instance.XMLGetText("Revive_Times");
    } else if (type.Equals("PetJeep")) {
      name = PetModule.Instance.petConfig.GetPetName(20001);
    } else if (type.Equals("FirePetJeep")) {
      name = PetModule.Instance.petConfig.GetPetName(20002);
    } else if (type.Equals("IcePetJeep")) {
      name = PetModule.Instance.petConfig.GetPetName(20003);
    }
    return name;
  }
}
