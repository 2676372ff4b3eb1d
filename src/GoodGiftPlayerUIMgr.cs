/*
 * Runs the character gift screen. Open picks a random character that exists in config and is not
 * owned, loads its model under the Player root, and fills in its name and price. It shows the
 * title banner only for InGame entry. enterType decides both the banner text and where exit
 * returns to, and exit resets it to Normal. The loaded model is kept across opens, reused when the
 * same character is picked again, and destroyed in Destroy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GoodGiftPlayerUIMgr : BaseUIMgr
{
    private GoodGiftPlayerUI goodGiftPlayerUI;
    private int random;//记录随机值
    /// <summary>
    /// SharePlayerUI fills this in and Open reads it for the button label, so SharePlayerUI has to
    /// run first.
    /// </summary>
    private int price;
    private int[] id = new int[] { 10003, 10005 };
    private List<int> IdList = new List<int>();
    /// <summary>
    /// Read by Open, ChoosePlayer and the exit handler, and reset to Normal on every exit.
    /// </summary>
    public EnterPlayerGiftType enterType = EnterPlayerGiftType.Normal;
    //加载的人物模型
    private GameObject PlayerModel;

    public enum EnterPlayerGiftType
    {
        Normal,
        SelectLevel,
        InGame
    }

    public GoodGiftPlayerUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(GoodGiftPlayerUI.UIName, this);
    }

    public override void Init()
    {
        goodGiftPlayerUI = new GoodGiftPlayerUI();
        UIEventListener.Get(goodGiftPlayerUI.getBtn).onClick = OnClickGetBtn;
        UIEventListener.Get(goodGiftPlayerUI.exitBtn).onClick = OnClickExitBtn;
    }

    public override void Open()
    {
        ChoosePlayer();
        SharePlayerUI();

        // The banner appears only for InGame entry, which matches the banner text that
        // ChoosePlayer sets for that case.
        if (enterType == EnterPlayerGiftType.InGame)
        {
            goodGiftPlayerUI.titleBg.SetActive(true);

        }
        else
        {
            goodGiftPlayerUI.titleBg.SetActive(false);
        }

        goodGiftPlayerUI.getBtnLabel.text = LanguageManager.Instance.XMLGetText("Buy_Declare").Replace("@@", CommonFuns.FenToYuan(price));

        goodGiftPlayerUI.getBtnLabel.spacingX = 0;
    }

    //点击领取按钮
    private void OnClickGetBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        // Returns without buying if the chosen id has no level-1 data.
        CharacterData characterData = CharacterModule.Instance.GetCharacterDataByLevel(IdList[random], 1);
        if (characterData == null)
        {
            return;
        }
        int pricePlayerGift = SDKManager.Instance.GetCashPrice(characterData.cashid);
        string msgPlayerGift = string.Format("是否花费¥{0}购买{1}？", CommonFuns.ToYuan(pricePlayerGift), characterData.physicalName_chij);
        // Same two purchase paths as the other gift screens, except that the character id is
        // passed as the second argument.
        if (!GameDataManager.LmPayment)
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyChar, IdList[random], CommonFuns.ToYuan(pricePlayerGift), 0, msgPlayerGift);
            SDKManager.Instance.umEventType = UMEventType.Pop;
            SDKManager.Instance.UMPurchaseEvent((IAPItem)characterData.cashid, true);
        }
        else
        {
            PurchaseHelper.Instance.Purchase(PurchaseHelper.CallType.BuyChar, IdList[random], CommonFuns.ToYuan(pricePlayerGift), 0, msgPlayerGift, false);
            PurchaseHelper.Instance.OnConfirmPurchase();
        }
    }

    //点击取消按钮
    public void OnClickExitBtn(GameObject go)
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        // The screen closes first, then control returns by entry type. SelectLevel gives the level
        // screen back its touch input, hides its gift button and restores its back key. InGame
        // resumes the paused game, and Normal does nothing more.
        UISystem.Instance.DelUI(GoodGiftPlayerUI.UIName);//退出界面
        if (enterType == EnterPlayerGiftType.SelectLevel)
        {
            UISystem.Instance.selectLevelUIMgr.OpenTouchScene();
            UISystem.Instance.selectLevelUIMgr.GetGiftBagBtn().SetActive(false);
            UISystem.Instance.selectLevelUIMgr.SetAndroidBack();
        }
        else if (enterType == EnterPlayerGiftType.InGame)
        {
            UISystem.Instance.gameUIMgr.StartFromPauseGame();
        }
        enterType = EnterPlayerGiftType.Normal;
    }

    //随机选取开放的礼包道具
    private void ChoosePlayer()
    {
        IdList.Clear();
        for (int i = 0; i < id.Length; i++)
        {
            // Keeps ids that are present in config and not yet owned, and never keeps 10004 or
            // 10006.
            if (CharacterModule.Instance.FindCharacterFromConfig(id[i])
                && !CharacterModule.Instance.FindCharacter(id[i]) && id[i] != 10004 && id[i] != 10006)
            {
                IdList.Add(id[i]);
            }
        }
        // The pick happens before the empty check. With no candidates, Range(0, 0) returns 0 and
        // the method returns without loading a model.
        random = UnityEngine.Random.Range(0, IdList.Count);

        if (IdList.Count == 0)
        {
            return;
        }

        // Loads the chosen model and, for InGame entry only, sets the banner text from that id's
        // language key.
        if (IdList[random] == 10003)
        {
            LoadCharacterForGift(10003);
            if (enterType == EnterPlayerGiftType.InGame)
            {
                goodGiftPlayerUI.titleBgValueLabel.text = LanguageManager.Instance.XMLGetText("getcowboy");
            }
        }
        else if (IdList[random] == 10004)
        {
            LoadCharacterForGift(10004);
            if (enterType == EnterPlayerGiftType.InGame)
            {
                goodGiftPlayerUI.titleBgValueLabel.text = LanguageManager.Instance.XMLGetText("getamerican");
            }
        }
        else if (IdList[random] == 10005)
        {
            LoadCharacterForGift(10005);
            if (enterType == EnterPlayerGiftType.InGame)
            {
                goodGiftPlayerUI.titleBgValueLabel.text = LanguageManager.Instance.XMLGetText("getpicheng");
            }
        }
        else if (IdList[random] == 10006)
        {
            LoadCharacterForGift(10006);
            if (enterType == EnterPlayerGiftType.InGame)
            {
                goodGiftPlayerUI.titleBgValueLabel.text = LanguageManager.Instance.XMLGetText("getsurperman");
            }
        }
    }

    private void SharePlayerUI()
    {
        CharacterData characterData = CharacterModule.Instance.GetCharacterDataByLevel(IdList[random], 1);
        if (characterData != null)
        {
            //设置名称
            goodGiftPlayerUI.titleLabel.text = characterData.physicalName_chij;
            //设置礼包价格
            price = SDKManager.Instance.GetCashPrice(characterData.cashid);
        }
    }

    private void LoadCharacterForGift(int charid)
    {
        CharacterData characterData = CharacterModule.Instance.GetCharacterDataByLevel(charid, 1);
        if (characterData != null)
        {
            // The model is rebuilt only when none is loaded or the loaded object's name lacks the
            // character's logicName, so reopening with the same pick keeps the existing instance.
            if (goodGiftPlayerUI.player == null || !goodGiftPlayerUI.player.name.Contains(characterData.logicName))
            {
                // Removes the previous model before the new one is loaded from Resources at
                // Characters/ plus logicName.
                GameObject.DestroyImmediate(goodGiftPlayerUI.player);
                goodGiftPlayerUI.player = GameObject.Instantiate(Resources.Load("Characters/" + characterData.logicName)) as GameObject;
                goodGiftPlayerUI.player.transform.parent = goodGiftPlayerUI.playerRoot;
                // Fixed local offset of (0, -200, -140), a 180 degree turn about y, and a scale of
                // 300 on each axis.
                goodGiftPlayerUI.player.transform.localPosition = new Vector3(0, -200, -140);
                goodGiftPlayerUI.player.transform.localEulerAngles = new Vector3(0, -180, 0);
                goodGiftPlayerUI.player.transform.localScale = new Vector3(300, 300, 300);

                GameObject surface = goodGiftPlayerUI.player.transform.FindChild("Surface").gameObject;
                // Only the Surface child moves to layer 15, and each of its materials that has an
                // _Outline property gets it set to 0.004.
                surface.layer = 15;
                Material[] mats = surface.renderer.materials;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i].HasProperty("_Outline"))
                    {
                        mats[i].SetFloat("_Outline", 0.004f);
                    }
                }
            }
        }
    }

    public override void Destroy()
    {
        // Destroys the cached model, if there is one, when the screen is destroyed.
        if (goodGiftPlayerUI.player != null)
        {
            GameObject.DestroyImmediate(goodGiftPlayerUI.player);
        }
    }
}
