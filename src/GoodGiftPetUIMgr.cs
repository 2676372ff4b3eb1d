/*
 * Runs the pet gift screen. Each Open rebuilds the list of gift pets that exist in config and are
 * not yet owned, picks one at random, shows its model, price and name, and points the Android back
 * key at the exit handler. The picked index in random is shared state that the buy handler reads
 * later, so Open must run before a click. Both BuySuccess and exit return to the level condition
 * screen and reset the pet gift entry type.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GoodGiftPetUIMgr : BaseUIMgr
{
    private GoodGiftPetUI goodGiftPetUI;
    private int random;//记录随机值
    /// <summary>
    /// Candidate pet ids, checked in this order. IdList keeps the ones still offered, and random
    /// indexes into IdList.
    /// </summary>
    private int[] id = new int[] { 20004, 20005, 20006 };
    private List<int> IdList = new List<int>();

    public GoodGiftPetUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(GoodGiftPetUI.UIName, this);
    }

    public override void Init()
    {
        goodGiftPetUI = new GoodGiftPetUI();
        UIEventListener.Get(goodGiftPetUI.getBtn).onClick = OnClickGetBtn;
        UIEventListener.Get(goodGiftPetUI.exitBtn).onClick = OnClickExitBtn;
    }

    public override void Open()
    {
        // This is assigned on every Open rather than in Init, so the back key calls this screen's
        // exit while it is open.
        DeviceManager.Instance.AndroidBackEvent = OnClickExitBtn;

        ChoosePet();
        SharePetUI();
    }

    //点击领取按钮
    private void OnClickGetBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        PetData petData = PetModule.Instance.GetPetData(IdList[random], 1);
        if (petData != null)
        {
            PurchaseHelper.CallType CallT = PurchaseHelper.CallType.None;
            // Maps the chosen pet id to its purchase call type. Any other id leaves CallT at None.
            switch (IdList[random])
            {
                case 20004:
                    CallT = PurchaseHelper.CallType.BuyMifengmJeep;
                    break;
                case 20005:
                    CallT = PurchaseHelper.CallType.BuyMifengwJeep;
                    break;
                case 20006:
                    CallT = PurchaseHelper.CallType.BuyQianshuiJeep;
                    break;
            }
            int pricePetGift = SDKManager.Instance.GetCashPrice(petData.cashid);
            string msgPetGift = string.Format("是否花费¥{0}购买宠物{1}？", CommonFuns.FenToYuan(pricePetGift), petData.physicalName);
            // With LmPayment false, the purchase starts with the default prompt and a purchase
            // event is logged. Otherwise it runs with false as the last argument, is confirmed at
            // once, and the pet id goes to CheckedBuyPet.
            if (!GameDataManager.LmPayment)
            {
                PurchaseHelper.Instance.Purchase(CallT, 0, CommonFuns.ToYuan(pricePetGift), 0, msgPetGift);
                SDKManager.Instance.umEventType = UMEventType.Pop;
                SDKManager.Instance.UMPurchaseEvent((IAPItem)petData.cashid, true);
            }
            else
            {
                PurchaseHelper.Instance.Purchase(CallT, 0, CommonFuns.ToYuan(pricePetGift), 0, msgPetGift, false);
                PurchaseHelper.Instance.OnConfirmPurchase();
                PetModule.Instance.CheckedBuyPet(IdList[random]);
            }
        }
    }

    //购买成功
    public void BuySuccess()
    {
        // Same steps as the exit handler, plus assigning the module's current pet to the team.
        UISystem.Instance.levelConditionUIMgr.EnterGame();
        UISystem.Instance.DelUI(GoodGiftPetUI.UIName);
        TeamManager.Instance.SetPet(PetModule.Instance.GetCurrentPetData());
        UISystem.Instance.petGiftUIMgr.enterType = PetGiftUIMgr.EnterPetGiftType.Normal;
    }

    //点击退出按钮
    private void OnClickExitBtn()
    {
        // This parameterless overload fits AndroidBackEvent and forwards a null GameObject, which
        // the other overload never reads.
        OnClickExitBtn(null);
    }

    private void OnClickExitBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        UISystem.Instance.levelConditionUIMgr.EnterGame();
        UISystem.Instance.DelUI(GoodGiftPetUI.UIName);
        UISystem.Instance.petGiftUIMgr.enterType = PetGiftUIMgr.EnterPetGiftType.Normal;
    }

    //随机选取开放的礼包宠物
    private void ChoosePet()
    {
        IdList.Clear();
        for (int i = 0; i < id.Length; i++)
        {
            if (PetModule.Instance.petConfig.GetDic().ContainsKey(id[i])
                && !PetModule.Instance.HasPet(id[i]))
            {
                IdList.Add(id[i]);
            }
        }
        // Unity's int Random.Range excludes the upper bound, so with two open pets random is 0 or
        // 1.
        random = UnityEngine.Random.Range(0, IdList.Count);
        // Shows only the model view for the chosen id and hides the other two.
        if (IdList[random] == 20004)
        {
            goodGiftPetUI.Pet_004.SetActive(true);
            goodGiftPetUI.Pet_005.SetActive(false);
            goodGiftPetUI.Pet_006.SetActive(false);
        }
        else if (IdList[random] == 20005)
        {
            goodGiftPetUI.Pet_004.SetActive(false);
            goodGiftPetUI.Pet_005.SetActive(true);
            goodGiftPetUI.Pet_006.SetActive(false);
        }
        else if (IdList[random] == 20006)
        {
            goodGiftPetUI.Pet_004.SetActive(false);
            goodGiftPetUI.Pet_005.SetActive(false);
            goodGiftPetUI.Pet_006.SetActive(true);
        }

        //设置礼包价格
        int pricePetGift = 0;
        // If no level-1 pet data is found, the price stays 0 and the label shows FenToYuan(0).
        PetData petData = PetModule.Instance.GetPetData(IdList[random], 1);
        if (petData != null)
        {
            pricePetGift = SDKManager.Instance.GetCashPrice(petData.cashid);
        }
        // The Buy_Declare text, with its @@ placeholder replaced by the converted price.
        goodGiftPetUI.getBtnLabel.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(pricePetGift));

        goodGiftPetUI.getBtnLabel.spacingX = 0;

    }

    private void SharePetUI()
    {
        PetData petData = PetModule.Instance.GetPetData(IdList[random], 1);
        if (petData != null)
        {
            //设置名称
            goodGiftPetUI.titleLabel.text = petData.physicalName;
        }
    }
}
