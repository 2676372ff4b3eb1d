/*
 * Builds and runs the activity list panel. The ActivityUI constructor finds the scene root
 * registered under its class name and caches the panel, the item grid and the close button.
 * ActivityUIMgr registers itself with UISystem under that same name. Init must run before Open,
 * because Open reads activityUI. Init creates one item prefab per activity and wires the close
 * button, and Open sends the Android back key down the same close path and slides the panel in.
 */
using UnityEngine;
using System;

public class ActivityUI
{
    public static string UIName { get { return typeof(ActivityUI).Name; } }

    public Transform rootPanel;
    public Transform rootItems;
	public GameObject closeBtn;

    public ActivityUI()
    {
        var uiRoot = UISystem.Instance.FindSceneRoot(UIName);
		rootPanel = uiRoot.Find("Anim").transform;
		closeBtn = rootPanel.Find("CloseButton").gameObject;
		rootItems = rootPanel.Find("Scroll View/UIGrid").transform;
    }
}

public class ActivityUIMgr : BaseUIMgr
{
	private ActivityUI activityUI;
	public ActivityUIMgr()
	{
		UISystem.Instance.RegisterUIMgr(ActivityUI.UIName, this);
	}

	public override void Init()
	{
		activityUI = new ActivityUI();
		var list = ActivityModule.Instance.activityList;
		for(int i = 0; i < list.Count; ++i)
		{
			var go = UnityEngine.Object.Instantiate(Resources.Load("UI/Item/ActivityItem")) as GameObject;
			var item = go.GetComponent<ActivityItem>();
			item.Init(list[i]);
			go.transform.parent = activityUI.rootItems;
			go.transform.localScale = Vector3.one;
			// Items stack downward from y = 190 in steps of 210, so index 0 sits at 190, index 1
			// at -20 and index 2 at -230.
			go.transform.localPosition = new Vector3(0, 190 - 210 * i, 0);
		}
		UIEventListener.Get(activityUI.closeBtn).onClick = go => {
			AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button);
            UISystem.Instance.menuUIMgr.SetAndroidBack();
            UISystem.Instance.DelUI(ActivityUI.UIName);
		};
    }

	public override void Open()
	{
        // The back key does what the close button does, minus the click sound: it restores the
        // menu's back handler, then removes this UI.
        DeviceManager.Instance.AndroidBackEvent = () =>
        {
            UISystem.Instance.menuUIMgr.SetAndroidBack();
            UISystem.Instance.DelUI(ActivityUI.UIName);
        };
        CommonFuns.PlayTweenBounceInAnim(activityUI.rootPanel.gameObject, 0.4f, new Vector3(-400, -37, 0), new Vector3(0, -37, 0));
	}

	public override void Close()
	{
	}

	public override void Destroy()
	{
	}
}
