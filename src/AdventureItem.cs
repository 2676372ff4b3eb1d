/*
 * A level-selection button that opens the lottery screen. Start reads the current scene from
 * selectLevelUIMgr and uses it to pick both the title sprite and the background sprite.
 */
using UnityEngine;

public class AdventureItem : MonoBehaviour
{
    private UISprite titleSprite;
    private UIButton titleBtn;
    private UISprite itemBg;

    private int currentScene;

    private void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickEnterAdventure;
        currentScene = UISystem.Instance.selectLevelUIMgr.getScene();
        SetTitleUI();
        SetItemBg();
    }

    void Update()
    {

    }

    /// <summary>
    /// A null go skips the click sound, so code can trigger this entry without audio. Touch on the
    /// level scene is stopped after the lottery UI is shown.
    /// </summary>
    void OnClickEnterAdventure(GameObject go)
    {
        if (go != null)
        {
            AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false);
        }
        UISystem.Instance.lotteryUIMgr.EnterLotteryType = EnterLottery.SelectLevel;
        UISystem.Instance.ShowUI(LotteryUI.UIName);
        UISystem.Instance.selectLevelUIMgr.StopTouchScene();
    }

    public void SetTitleUI()
    { 
        if(titleSprite == null)
        {
            titleSprite = transform.GetComponent<UISprite>();
        }
        if (titleBtn == null)
        {
            titleBtn = transform.GetComponent<UIButton>();
        }
        // Scene 2 gives "bg_box_02". Copying the name to normalSprite keeps the button from
        // reverting to its previous sprite after hover or press.
        titleSprite.spriteName = "bg_box_0" + currentScene;
        titleBtn.normalSprite = titleSprite.spriteName;
    }

    public void SetItemBg()
    {
        if( itemBg == null )
        {
            itemBg = transform.parent.Find("Bg").GetComponent<UISprite>();
        }
        // Scenes 1 and 3 use bg_01, and every other scene uses bg_02. The Bg sprite is a sibling
        // found through the parent.
        if (currentScene == 1 || currentScene == 3)
        {
            itemBg.spriteName = "bg_01";
        }
        else
        {
            itemBg.spriteName = "bg_02";
        }
    }
}
