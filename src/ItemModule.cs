/*
 * Routes a reward, described by a GameItem's type code plus its id and num, to the module that
 * owns that kind of item. AddItem grants the reward, GetItemName finds its display name in the
 * current language, and GetItemQuality picks a rarity colour. All three cast type to GameItemType
 * and switch on it, and all three reject codes at or above _MaxItemType. The singleton is created
 * on first access to Instance.
 */
using UnityEngine;

public class ItemModule {

    private static ItemModule _Instance;

    private ItemModule()
    {

    }

    public static ItemModule Instance
    {
        get
        {
            if (_Instance==null)
            {

                _Instance = new ItemModule();
            }

            return _Instance;
        }

    }

 
    //The order is not same as ItemPanel's Type order ( get curency name):UnityGame-UI-ItemPanel,注意两个地方顺序可能不一致
    public enum GameItemType
    {
        /// <summary>
        /// These numeric values are the codes stored in GameItem.type, and _MaxItemType is the
        /// exclusive upper bound every method checks.
        /// </summary>
        Gold = 1,                                   
        Diamond = 2,							
        Revive = 3,								    
        Fragment = 4,								
        Character = 5,								
        Pet=6,                                  
        ActiveProp = 7,	                       
        PassiveProp = 8,
        _MaxItemType = 9										
    }

    //道具数量+1
    public void AddItem(GameItem item)
    {
        // Only the upper bound is checked; a code of 0 or below passes, matches no case and grants
        // nothing.
        if (item.type >= (int)(GameItemType._MaxItemType))
        {
            return;
        }

        GameItemType gameItemType = (GameItemType)(item.type);
        switch (gameItemType)
        {
            case GameItemType.Gold:
                PlayerModule.Instance.HandleGold(item.num, true);
                break;

            case GameItemType.Diamond:
                PlayerModule.Instance.HandleDiamond(item.num, true);
                break;

            case GameItemType.Revive:
                PlayerModule.Instance.HandleReviveTimes(true, item.num);
                break;

            case GameItemType.Fragment:
                // FragmentModule ignores IDs that have no save entry, so an unknown fragment
                // reward is dropped silently.
                FragmentModule.GetInstance().AddFragment(item.id, item.num);
                break;

            // Character and Pet always grant one regardless of item.num, while Fragment,
            // ActiveProp and PassiveProp pass num through.
            case GameItemType.Character:
                CharacterModule.Instance.AddItem(item.id, false, 1);
                break;

            case GameItemType.Pet:
                PetModule.Instance.AddItem(item.id, 1);
                break;

            case GameItemType.ActiveProp:
                ActiveItemModule.Instance.AddActiveItem(item.id, item.num);
                break;

            case GameItemType.PassiveProp:
                // The id is cast to PassiveItemType, and AddPassiveItem caps the resulting count
                // at that item's maxNum.
                PassiveItemModule.GetInstance().AddPassiveItem((PassiveItemType)item.id, item.num);
                break;
        }
    }

    //得到物品名称
    public string GetItemName(GameItem item)
    {
        // An out-of-range code returns an empty string, and so does a code below 1, which matches
        // no case.
        if (item.type >= (int)(GameItemType._MaxItemType))
        {
            return string.Empty;
        }

        string itemName = string.Empty;
        GameItemType gameItemType = (GameItemType)(item.type);
        switch (gameItemType)
        {
            case GameItemType.Gold:
                itemName = CommonFuns.GetCurrencyPhysicalName(CurrencyType.Gold);
                break;

            case GameItemType.Diamond:
                itemName = CommonFuns.GetCurrencyPhysicalName(CurrencyType.Diamond);
                break;

            case GameItemType.Revive:
                itemName = LanguageManager.Instance.XMLGetText("Revive_Times");
                break;

            case GameItemType.Fragment:
                // This can return null, rather than an empty string, for an unknown fragment ID or
                // an unhandled language.
                itemName = FragmentModule.GetInstance().fragmentConfig.GetFragmentName(item.id);
                break;

            case GameItemType.Character:
                itemName = CharacterModule.Instance.GetName(item.id);
                break;

            case GameItemType.Pet:
                itemName = PetModule.Instance.petConfig.GetPetName(item.id);
                break;

            case GameItemType.ActiveProp:
                itemName = ActiveItemModule.Instance.GetItemName((ActiveItemType)(item.id));
                break;

            case GameItemType.PassiveProp:
                itemName = PassiveItemModule.GetInstance().GetItemName((PassiveItemType)(item.id));
                break;
        }

        return itemName;
    }

    //得到物品品质
    public ItemQuality GetItemQuality(GameItem item)
    {
        // An invalid code falls back to Green, the same value an unmatched case leaves.
        if (item.type >= (int)(GameItemType._MaxItemType))
        {
            return ItemQuality.Green;
        }

        ItemQuality itemQuality = ItemQuality.Green;
        GameItemType gameItemType = (GameItemType)(item.type);
        switch (gameItemType)
        {
            case GameItemType.Gold:
                itemQuality = ItemQuality.Blue;
                break;

            case GameItemType.Diamond:
                itemQuality = ItemQuality.Orange;
                break;

            case GameItemType.Revive:
                itemQuality = ItemQuality.Orange;
                break;

            case GameItemType.Fragment:
                {
                    // Only fragment 1012 is Orange; every other fragment ID, such as 1013, is
                    // Purple.
                    if(item.id == 1012)
                    {
                        itemQuality = ItemQuality.Orange;
                    }
                    else
                    {
                        itemQuality = ItemQuality.Purple;
                    }             
                }             
                break;

            case GameItemType.Character:
                itemQuality = ItemQuality.Orange;
                break;

            case GameItemType.Pet:
                {
                    // Pets 20001 and 20002 are Blue, and any other pet ID is Orange.
                    if (item.id == 20001 || item.id == 20002)
                    {
                        itemQuality = ItemQuality.Blue;
                    }
                    else
                    {
                        itemQuality = ItemQuality.Orange;
                    }                   
                }            
                break;

            case GameItemType.ActiveProp:
                {
                    // For active props, ID 1002 is Purple, 1004 is Blue and all others are Green.
                    if(item.id == 1002)
                    {
                        itemQuality = ItemQuality.Purple;
                    }
                    else if (item.id == 1004)
                    {
                        itemQuality = ItemQuality.Blue;
                    }
                    else
                    {
                        itemQuality = ItemQuality.Green;
                    }                  
                }               
                break;

            case GameItemType.PassiveProp:
                itemQuality = ItemQuality.Orange;
                break;
        }

        return itemQuality;
    }
}
