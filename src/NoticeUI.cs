/*
 * Shows a list of notices. NoticeUI finds the widgets under the scene root named after the class,
 * and NoticeUIMgr fills them in. Init loads the item prefab, localizes the title and button text,
 * and binds confirm. Open rebuilds one item per entry in GameDataManager's notice list, hides the
 * panel, then after a short coroutine wait slides it in. Closing by button or back key is ignored
 * until the tween's finish callback has run. It then opens the attendance screen chosen by
 * FreshSign if today's attendance isn't done, and otherwise returns the back key to the menu.
 */
using UnityEngine;
using System.Collections;

public class NoticeUI
{

    public Transform tf_ItemParent;
    public GameObject obj_Animation;
    public GameObject bt_Confirm;
    public UILabel lb_Title;
    public UILabel lb_Confirm;

    public NoticeUI()
    {
        Transform tfRoot = UISystem.Instance.FindSceneRoot(UIName);
        tf_ItemParent = tfRoot.FindChild("Animation/ItemsParent");
        obj_Animation = tfRoot.FindChild("Animation").gameObject;
        bt_Confirm = tfRoot.FindChild("Animation/ConfirmButton").gameObject;
        lb_Title = tfRoot.FindChild("Animation/Title/Label").GetComponent<UILabel>();
        lb_Confirm = tfRoot.FindChild("Animation/ConfirmButton/Label").GetComponent<UILabel>();
    }


    /// <summary>
    /// The class name serves both as the key the manager registers under and as the scene root the
    /// constructor searches.
    /// </summary>
    public static string UIName { get { return typeof(NoticeUI).Name; } }
}

public class NoticeUIMgr : BaseUIMgr
{

    private NoticeUI noticeUI = null;
    private GameObject m_PrebItem;
    private bool m_bAnimFinish = false;

    public NoticeUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(NoticeUI.UIName, this);
    }

    public override void Init()
    {
        noticeUI = new NoticeUI();
        m_PrebItem = (Resources.Load("UI/Item/" + NoticeItem.Name) as GameObject);
        noticeUI.lb_Title.text = LanguageManager.Instance.XMLGetText("Notice_Title");
        noticeUI.lb_Confirm.text = LanguageManager.Instance.XMLGetText("Item_Know");
        UIEventListener.Get(noticeUI.bt_Confirm).onClick = CloseNotice;
    }

    public override void Open()
    {
        // The back key goes through the same close path, so it is also blocked until the animation
        // finishes.
        DeviceManager.Instance.AndroidBackEvent = delegate()
        {
            CloseNotice();
        };
        SortItems();
        // This is reset before the tween starts, so a close during the slide-in does nothing.
        m_bAnimFinish = false;

        // The panel stays hidden until StartAnimation activates it and tweens it from x = -400 to
        // 0.
        noticeUI.obj_Animation.SetActive(false);
        Boot.Instance.StartCoroutine(PlayEnterWait());
    }

    public override void Close()
    {
    }

    public override void Destroy()
    {
    }

    IEnumerator PlayEnterWait()
    {
        yield return new WaitForSeconds(0.01f);
        StartAnimation();
    }

    private void StartAnimation()
    {
        noticeUI.obj_Animation.SetActive(true);
        CommonFuns.PlayTweenBounceInAnim(noticeUI.obj_Animation, 0.4f, new Vector3(-400, 0, 0), new Vector3(0, 0, 0), AnimationFinish);
    }

    private void AnimationFinish()
    {
        m_bAnimFinish = true;
        Boot.Instance.StopCoroutine("PlayEnterWait");
    }

    private void SortItems()
    {
        // Old items are destroyed from the last index down. DestroyImmediate removes a child at
        // once, which shifts the indices after it.
        int i = noticeUI.tf_ItemParent.childCount;
        for (int j = i; j > 0; j--)
        {
            GameObject.DestroyImmediate(noticeUI.tf_ItemParent.GetChild(j - 1).gameObject);
        }
        i = 0;
        float num = 0f;

        // Items stack downward: the first top edge is at y = 340, and each later one sits 10 units
        // below the previous item's bottom. For heights 100 and 80, the positions are 340, then
        // 340 - 100 - 10 = 230, then 230 - 80 - 10 = 140.
        foreach (CommonNotice data in GameDataManager.Instance.noticeList)
        {
            GameObject go = CommonFuns.InstantiateObject(m_PrebItem, noticeUI.tf_ItemParent);
            NoticeItem sitem = go.GetComponent<NoticeItem>();
            sitem.Init(data);
            if (i != 0)
            {
                num -= 10f;
            }
            else
            {
                num += 340f;
            }
            go.transform.localPosition = new Vector3(0, num, 0);
            num -= sitem.GetHeight();
            i++;
        }

    }

    private void CloseNotice()
    {
        CloseNotice(null);

    }

    private void CloseNotice(GameObject btn)
    {
        // This guard stops a close while the entry tween is still running.
        if (!m_bAnimFinish)
            return;
        DeviceManager.Instance.GeneralEventReport("GenlClick_CloseNotice");
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0f);
        UISystem.Instance.DelUI(NoticeUI.UIName);
        // FreshSign picks which attendance screen opens. In both branches the menu takes back the
        // back key if attendance is already done today.
        if (!PlayerModule.Instance.FreshSign)
        {
            if (!PlayerModule.Instance.GetAttendanceToday())
            {
                UISystem.Instance.ShowUI(FreshAttendanceUI.UIName);
            }
            else
            {
                UISystem.Instance.menuUIMgr.SetAndroidBack();
            }
        }
        else
        {
            if (!PlayerModule.Instance.GetAttendanceToday())
            {
                UISystem.Instance.ShowUI(AttendanceUI.UIName);

            }
            else
            {
                UISystem.Instance.menuUIMgr.SetAndroidBack();
            }
        }

    }
}
