/*
 * Runs the pet gift purchase window. Init sends the back key to the close handler, builds the
 * view, binds the close, buy and backdrop clicks, and writes the price into the buy label; Open
 * tweens the window in. A buy click only starts a purchase through gFunction.BuyItem. The grant
 * happens when BuyPetGiftSuccess is called: it adds each listed pet the player lacks, closes the
 * window and continues according to enterType. Callers set enterType and isFirstLanding, which
 * decide where a close or purchase leads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PetGiftUIMgr : BaseUIMgr
{

    /// <summary>
    /// Records where the window was entered from. It stays Normal unless a caller sets it.
    /// </summary>
    public EnterPetGiftType enterType = EnterPetGiftType.Normal;

	public PetGiftUI petGiftUI = null;

    /// <summary>
    /// Starts true and becomes false after a close or a successful purchase. BuyPetGiftSuccess
    /// checks it before telling the pet screen.
    /// </summary>
    public bool isFirstLanding = true;

	public PetGiftUIMgr()
	{
		UISystem.Instance.RegisterUIMgr(PetGiftUI.UIName, this);
	}

	public override void Init()
	{
		// This is set before petGiftUI exists, which works because the handler reads petGiftUI
		// only when it is invoked.
		DeviceManager.Instance.AndroidBackEvent = OnClickAndroidBackButton;
		petGiftUI = new PetGiftUI();
		UIEventListener.Get(petGiftUI.closeBtn).onClick = OnClickCloseBtn;
		UIEventListener.Get(petGiftUI.buyBtn).onClick = OnClickBuyBtn;
		UIEventListener.Get(petGiftUI.shadow).onClick = OnClickShadow;


		int buyDiamond = SDKManager.Instance.GetCashPrice(20);
		// The "@@" placeholder in the localized "Buy_Declare" text is replaced with FenToYuan of
		// the price.
		petGiftUI.buyBtnLabel2Value.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(buyDiamond));
	}

	public override void Open()
	{
        CommonFuns.PlayTweenBounceInAnim(petGiftUI.petGiftAnim, 0.4f, new Vector3(-400, -25, 0), new Vector3(0, -25, 0), null);
		int diamond = SDKManager.Instance.GetCashPrice(20);
	}

    public override void Close()
    {
        UISystem.Instance.menuUIMgr.SetAndroidBack();
    }

	//关闭界面
	void OnClickCloseBtn(GameObject go)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        isFirstLanding = false;
		UISystem.Instance.DelUI(PetGiftUI.UIName);
        // From level selection, closing goes straight into the game. From the pet screen, the back
        // key is given to the pet screen's close.
        if (enterType == EnterPetGiftType.SelectLevel)
        {
            UISystem.Instance.levelConditionUIMgr.EnterGame();
        }
        else if (enterType == EnterPetGiftType.Pet)
        {
            DeviceManager.Instance.AndroidBackEvent = UISystem.Instance.petUIMgr.ClosePetUI;
        }
        // This reset makes a later opening that doesn't set enterType behave as Normal.
        enterType = EnterPetGiftType.Normal;
	}

	void OnClickBuyBtn(GameObject go)
	{
		AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0);
        int buyDiamond = SDKManager.Instance.GetCashPrice(20);
        string itemUseInfo = LanguageManager.Instance.XMLGetText("Rmb_Pet_Gift");
        itemUseInfo = itemUseInfo.Replace("@@", CommonFuns.FenToYuan(buyDiamond));
        gFunction.BuyItem(itemUseInfo, PurchaseHelper.CallType.BuyPetGift, 20099, buyDiamond);

        // The analytics event type depends on the entry. Normal leaves umEventType as it was.
        if (enterType == EnterPetGiftType.SelectLevel)
        {
            SDKManager.Instance.umEventType = UMEventType.Pop;
        }
        else if (enterType == EnterPetGiftType.Pet)
        {
            SDKManager.Instance.umEventType = UMEventType.Genl;
        }


        SDKManager.Instance.UMPurchaseEvent(IAPItem.BuyPetGift, true);
	}

    public void BuyPetGiftSuccess()
    {
        Debug.Log("buy petgift!");
        //增加伙伴
        BuySuccess();


        UISystem.Instance.DelUI(PetGiftUI.UIName);
        // Unlike a close, this path resets enterType only in the SelectLevel branch.
        if (enterType == EnterPetGiftType.SelectLevel)
        {
            UISystem.Instance.levelConditionUIMgr.EnterGame();
            enterType = EnterPetGiftType.Normal;
        }
        else
        {
            // Outside level selection, the pet screen hears of the gift only if this isn't the
            // first landing or the close button is active.
            if(!isFirstLanding || UISystem.Instance.petGiftUIMgr.petGiftUI.closeBtn.activeSelf)
            {
                UISystem.Instance.petUIMgr.GetPetGiftSuccess();
                Debug.Log("<color=red>buy petgift!</color>");
            }
        }
        isFirstLanding = false;

    }

    /// <summary>
    /// Grants each pet in the fixed id list that exists in the pet config and isn't owned yet. Each
    /// grant adds one step to the total-pet achievement and one to that pet's own achievement.
    /// Owned ids are skipped, so a repeat call grants nothing.
    /// </summary>
    public void BuySuccess()
    {
        List<int> petIdList = new List<int>(){ 20001, 20002, 20004, 20005, 20006 };

        foreach (int petId in petIdList)
        {
            if (PetModule.Instance.petConfig.GetDic().ContainsKey(petId) && !PetModule.Instance.HasPet(petId))
            {
                PetModule.Instance.AddItem(petId, 1);
                AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_totalnum, 1);
                switch (petId)
                {
                    case 20001:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_jeep, 1);
                        break;
                    case 20002:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_fire, 1);
                        break;
                    case 20004:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengm, 1);
                        break;
                    case 20005:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_mifengw, 1);
                        break;
                    case 20006:
                        AchievementModlue.GetInstance().IncrementAchievementCount(AchievementType.pet_qinshui, 1);
                        break;
                }
            }
        }
    }

    //点击空白处购买
    private void OnClickShadow(GameObject go)
    {
        // A tap on the backdrop buys only when GameDataManager.LmPayment is true. Otherwise it
        // does nothing.
        if (GameDataManager.LmPayment)
        {
            OnClickBuyBtn(petGiftUI.buyBtn);
        }
    }
    //返回按钮
    private void OnClickAndroidBackButton()
    {
        // This closes exactly like the close button, including the enterType follow-up.
        OnClickCloseBtn(petGiftUI.closeBtn);
    }

    public enum EnterPetGiftType
    {
        Normal,
        SelectLevel,
        Pet
    }

}
