/*
 * Runs the daily check-in screen. Open hides the panel and starts a 0.1 s coroutine. That
 * coroutine creates LoginRewardConfig if needed, rebuilds up to seven reward items in a grid and
 * then bounces the panel in. m_bAnimFinish blocks every tap and back press until that tween ends.
 * Tapping a day calls ReceiveReward, which allows one claim per day, taken in day order. It
 * updates the sign and receive records, grants the item and shows a success panel; confirming that
 * panel also closes the whole screen. The very first claim also shows a doubling notice.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttendanceUIMgr:BaseUIMgr
{
	private AttendanceUI attendanceUI;
	/// <summary>
	/// Item components keyed by day. SortItems rebuilds the dictionary and UpdateReceivedInfo uses
	/// it to refresh the claimed marks.
	/// </summary>
	private Dictionary<int,AtdShopItem>showItemDic = new Dictionary<int, AtdShopItem>();
    private GameObject m_PrebItem;
    LoginRewardConfig  loginRewardConfig;
    /// <summary>
    /// Comes from GameDataManager when that list has entries, otherwise from the config.
    /// ReceiveReward and ShowSuccessPanel look up items by day here.
    /// </summary>
    List<SignInItem> signInItemList;
    bool m_bAnimFinish;

    public AttendanceUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(AttendanceUI.UIName, this);
    }

    public override void Init ()
    {
        attendanceUI = new AttendanceUI ();
        // Loaded once here; SortItems instantiates it once per shown day.
        m_PrebItem = Resources.Load("UI/Item/" + AtdShopItem.Name) as GameObject;
		attendanceUI.lb_Tip.text = LanguageManager.Instance.XMLGetText ("Attendance_Tip");
		attendanceUI.lb_Title.text = LanguageManager.Instance.XMLGetText ("Attendance_Title");
		attendanceUI.lb_SuccessTitle.text = LanguageManager.Instance.XMLGetText ("Success_Title");
		attendanceUI.lb_SuccessConfirm.text = LanguageManager.Instance.XMLGetText ("Item_Confirm");

        UIEventListener.Get(attendanceUI.bt_Close).onClick=CloseAttendance;
        UIEventListener.Get(attendanceUI.bt_SuccessConfirm).onClick=CloseSuccessPanel;
    }

    public override void Open ()
    {
        DeviceManager.Instance.AndroidBackEvent = CloseAttendance;
        m_bAnimFinish = false;
        // Kept hidden until SortItems has built the items and StartAnimation shows the panel.
        attendanceUI.obj_Animation.SetActive (false);
        Boot.Instance.StartCoroutine (PlayEnterWait ());
    }

    public override void Close ()
    {
    }

    public override void Destroy ()
    {
    }

    private IEnumerator PlayEnterWait()
    {
        yield return new WaitForSeconds (0.1f);
        if (loginRewardConfig == null)
        {
            loginRewardConfig = new LoginRewardConfig ();
        }
        SortItems ();
    }

    private void StartAnimation()
    {
        attendanceUI.obj_Animation.SetActive (true);
        CommonFuns.PlayTweenBounceInAnim (attendanceUI.obj_Animation, 0.4f, new Vector3 (-400f, 0f, 0f), new Vector3 (0, 0f, 0f),AnimationFinish);
    }

    private void AnimationFinish()
    {
        m_bAnimFinish = true;
        Boot.Instance.StopCoroutine ("PlayEnterWait");
    }

    private void SortItems()
    {
        if (showItemDic.Count != 0)
        {
            showItemDic.Clear ();
        }

        // Walking from the last child down keeps indices valid while DestroyImmediate removes the
        // children one at a time.
        for (int i = attendanceUI.tf_RewardParent.childCount; i >0; i--) 
        {
            GameObject.DestroyImmediate (attendanceUI.tf_RewardParent.GetChild (i - 1).gameObject);
        }
        if (loginRewardConfig == null)
        {
            Debug.Log ("loginRewardConfig is null");
        }
        // Days up to and including this count are drawn as received.
        int nFinishCount = loginRewardConfig.GetSignRecord.count;

        if (GameDataManager.Instance.signInItemList.Count > 0)
        {
            signInItemList = GameDataManager.Instance.signInItemList;
        }
        else
        {
            signInItemList = loginRewardConfig.GetSignInItemList ();
        }
        int num = 0;
        foreach (var itemobj in signInItemList) 
        {
            // At most seven entries are shown, taken in list order.
            if (num >= 7) {
                break;
            }
            // Three-column grid indexed by day. For example, day 5 gives indexX 1 and indexY 1,
            // which places the item at (0, -100).
            int indexX = (itemobj.day - 1) % 3;
            int indexY = (itemobj.day - 1) / 3;
            GameObject itemShow = CommonFuns.InstantiateObject (m_PrebItem, attendanceUI.tf_RewardParent);
			itemShow.transform.localScale = new Vector3 (0.85f, 0.85f, 1);
            itemShow.transform.localPosition = new Vector3 (-180 + 180 * indexX, 100 - 200 * indexY, 0);
            // Replaces "(Clone)" with the two-digit day, so day 3 ends in "03".
            itemShow.name = itemShow.name.Replace ("(Clone)", itemobj.day.ToString ("D2"));
            var atd = itemShow.GetComponent<AtdShopItem> ();
            atd.AttendanceInit (itemobj, ReceiveReward);
            atd.SetAttendanceReceived (itemobj.day <= nFinishCount);
            // Dictionary.Add throws on a repeated key, so the first seven list entries must have
            // distinct days.
            showItemDic.Add (itemobj.day, atd);

            num++;
        }
        StartAnimation ();
    }

    void ReceiveReward(int daily)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        // Rejects the tap if today has already been claimed or if an earlier day is still
        // unclaimed.
        if ( PlayerModule.Instance.GetAttendanceToday() || !IsContinueToReceive(daily)) {
            return;
        }
        ReceiveRecord receiveRecord = loginRewardConfig.GetReceiveRecord (daily);
        if (receiveRecord.isReceived) {
            return;
        }

        SignRecord signRecord = loginRewardConfig.GetSignRecord;
        // The count grows by one per claim. UpdateReceivedInfo marks every day up to the count,
        // which matches the claimed days because claims must go in order.
        signRecord.count++;
        signRecord.updateTime = System.DateTime.Now.ToString();
        receiveRecord.isReceived = true;
        receiveRecord.updateTime = System.DateTime.Now.ToString();
        loginRewardConfig.UpdateSignRecord (signRecord);
        loginRewardConfig.UpdateReceiveRecord (daily, receiveRecord);

        // The granted item is the list entry whose day equals the tapped day.
        GameItem gameItem = signInItemList.Find (
            delegate (SignInItem a) {
                return a.day == daily;
            }).item;

        ItemModule.Instance.AddItem (gameItem);
        PlayerModule.Instance.SetAttendanceTime (DateTime.Now);

        UpdateReceivedInfo ();
        ShowSuccessPanel (daily);
        // Called after the success panel is shown, so the notice appears on top of it.
        FirstAddReward ();

        // The event name carries the day, for example "GenlClick_SignDay3".
        DeviceManager.Instance.GeneralEventReport ("GenlClick_SignDay" + daily);

        //umeng奖励统计
        SDKManager.Instance.UMActivityBonus(gameItem);
    }

    private void UpdateReceivedInfo()
    {
        int nFinishCount = loginRewardConfig.GetSignRecord.count;
        foreach (int day in showItemDic.Keys)
        {
            showItemDic [day].SetAttendanceReceived (day <= nFinishCount);
        }
    }

    //首次签到需翻倍
    private void FirstAddReward()
    {
        // The flag is cleared at once, so the doubling notice and SetFreeReveiveCount(2) happen
        // only once.
        if ( PlayerModule.Instance.IsFirstAttendance) {
            PlayerModule.Instance.SetFreeReveiveCount (2);
            PlayerModule.Instance.IsFirstAttendance = false;
			attendanceUI.lb_FirstAddReward.text = LanguageManager.Instance.XMLGetText ("Attendance_First_Add_Reward");
            attendanceUI.lb_FirstAddReward.gameObject.SetActive (true);
            // When the fade finishes, the notice object is deactivated.
            attendanceUI.ta_FirstAddReward.SetOnFinished(
                new EventDelegate(
                    delegate() {
                        attendanceUI.ta_FirstAddReward.gameObject.SetActive (false);
                    }));
        }   
    }

    /// <summary>
    /// Returns true only if days 1 to daily - 1 are all received. For daily 3 it checks days 1 and
    /// 2. For day 1 the loop does not run, so day 1 always passes.
    /// </summary>
    private bool IsContinueToReceive(int daily)
    {
        for (int  i = 1; i < daily; i++) {
            ReceiveRecord receiveRecord = loginRewardConfig.GetReceiveRecord (i);
            if (!receiveRecord.isReceived) {
                return false;
            }
        }
        return true;
    }

    private void ShowSuccessPanel(int daily)
    {
        GameItem gameItem = signInItemList.Find (
            delegate (SignInItem a) {
                return a.day == daily;
            }).item;
        attendanceUI.sp_SucPrizeQuality.spriteName = gFunction.GetQualitySpriteName (gameItem.id.ToString ());
        attendanceUI.sp_SucPrizeQuality.MakePixelPerfect ();
        attendanceUI.sp_SuccessPrizeIcon.spriteName = gFunction.GetIconSpriteName (gameItem.id.ToString ());
        attendanceUI.sp_SuccessPrizeIcon.MakePixelPerfect ();
        attendanceUI.lb_SuccessPrizeName.text = ItemModule.Instance.GetItemName (gameItem);
        // Shows the amount with an "x" prefix, for example "x5".
        attendanceUI.lb_SuccessPrizeNum.text = "x" + gameItem.num;
        attendanceUI.obj_SuccessPanel.SetActive (true);
        // The back key now closes the success panel, which also closes the screen.
        DeviceManager.Instance.AndroidBackEvent = CloseSuccessPanel;
    }

    private void CloseAttendance()
    {
        CloseAttendance (null);
    }

    /// <summary>
    /// Deletes the UI, runs the menu tutorial step and returns back-key handling to the menu.
    /// </summary>
    private void CloseAttendance(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound ( AudioManager.AudioName.se_button, false, 0 );
        UISystem.Instance.DelUI (AttendanceUI.UIName);
		TutorialManager.Instance.MenuTutorial ();
        UISystem.Instance.menuUIMgr.SetAndroidBack();
    }

    private void CloseSuccessPanel()
    {
        CloseSuccessPanel (null);
    }

    private void CloseSuccessPanel(GameObject btn)
    {
        if (!m_bAnimFinish)
        {
            return;
        }
        AudioManager.Instance.PlaySound ( AudioManager.AudioName.se_button, false, 0 );
        attendanceUI.obj_SuccessPanel.SetActive (false);
        // Hiding the success panel also closes the whole check-in screen through the parameterless
        // overload.
        CloseAttendance ();
    }

}
