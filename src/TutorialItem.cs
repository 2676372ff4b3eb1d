/*
 * Runs one tutorial overlay whose ID comes from its GameObject's name. Start raises the panel
 * above other UI, collects the pages, wires page clicks and reports the ID to TutorialManager. For
 * IDs up to 100, SetSingleInfo copies the highlighted original object into the first page. IDs
 * 108, 109, 124 and 125 do this through SetJeepSingleInfo. IDs 111, 112, 121 and 122 finish on a
 * matching swipe instead of on a click of the last page. While enabled, Update drives
 * TutorialManager every frame. TutorialFinish notifies the manager, disables this component and
 * destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialItem : MonoBehaviour
{
	private bool					m_bInit = false;
	private int						m_iTutorialID;

	private Vector3					preTouchPos;
	private Vector3					curTouchPos;

	private UIPanel					m_Panel;

	private List<GameObject>		m_TutorialPageList;//所有Page列表

	/// <summary>
	/// IDs below this split also get their copy's tweens, collider and button turned off and the
	/// tap area sized from the original. An ID of exactly 100 passes SetSingleInfo's check but
	/// skips these steps.
	/// </summary>
	private readonly int			DiffTypeSplit = 100;

	private void Start()
	{
		if (!m_bInit) 
		{
			m_bInit = true;
			m_Panel = gameObject.GetComponent<UIPanel>();
			m_Panel.depth = 5000;
			m_Panel.sortingOrder = 5000;
			// The first nine characters of the name are dropped and the rest is parsed, so a name
			// such as "Tutorial_12" gives 12. A remainder that is not a number makes int.Parse
			// throw.
			m_iTutorialID = int.Parse(gameObject.name.Substring(9));

			//添加page
			m_TutorialPageList = new List<GameObject>();
			Transform trans = transform.FindChild("Pages");
			// The Pages child panel is placed one step above this panel's depth and sorting order
			// of 5000.
			SetSubPanelDepth(trans.gameObject, 1);
			for(int i= 0; i< trans.childCount; i++)
			{
				// Pages are looked up by the names "Page_0" up to "Page_(childCount-1)", so every
				// child of Pages must follow that naming.
				m_TutorialPageList.Add(trans.FindChild("Page_" + i).gameObject);
			}

			//添加事件
			for(int i= 0; i< m_TutorialPageList.Count; i++)
			{
				UIEventListener.Get(m_TutorialPageList[i]).onClick = OnClickTutorial;
			}
			//启用教程封面
			TutorialManager.Instance.CurrentTutorialID = m_iTutorialID;
			// Only the first page is switched on here. Later pages are revealed one at a time by
			// OnClickTutorial.
			m_TutorialPageList[0].SetActive(true);
		}
	}

	private void Update()
	{
        TutorialManager.Instance.TutorialUpdate();
		SwipeOperation();
	}

	public void TXCEventReport(string text, int pageID = 0)
	{
		// Null or empty text and negative page IDs are ignored. A page ID past the last page is
		// not checked and throws at the list index.
		if(text == null || text == string.Empty || text== string.Empty || pageID < 0)
		{
			return;
		}
		if(m_bInit == false)
		{
			Start();
		}
		UILabel lb_TeachingDescription = m_TutorialPageList[pageID].transform.FindChild("Message/Description").GetComponent<UILabel>();
		lb_TeachingDescription.text = text;
	}

	public void SetJeepSingleInfo()
	{
		if (m_bInit == false)
		{
			Start();
		}
		//--存放的源信息，用于取图取数据分析用
		TutorialManager.Instance.SetSwipeDirection(m_TutorialPageList[0].transform.FindChild("Guide"));

		if (m_iTutorialID != 108 && m_iTutorialID != 109&& m_iTutorialID != 124 && m_iTutorialID != 125)
		{
			return ;
		}
		GameObject objOriginal = TutorialManager.Instance.GetOriginalTrans();
		if (this.m_iTutorialID == 124)
		{
			// For ID 124 the original's collider and button are switched off before it is copied,
			// so the original itself stops responding to taps.
			objOriginal.GetComponent<BoxCollider>().enabled = false;
			objOriginal.GetComponent<UIButton>().enabled = false;
		}

		//复制目标物体到相应位置
		Transform targetTrans = m_TutorialPageList[0].transform.FindChild("Target");
		GameObject objTarget = CommonFuns.InstantiateObject(objOriginal, targetTrans);
		// The world position is copied, so the clone sits exactly over the original even though it
		// is parented under the "Target" node.
		objTarget.transform.position = objOriginal.transform.position;
		objTarget.SetActive(true);
	}

	public void SetSingleInfo()
	{
		if (m_bInit == false)
		{
			Start();
		}
		if(m_iTutorialID > DiffTypeSplit)
		{
			return;
		}

		//1.--存放的源信息，用于取图取数据分析用
		GameObject objOriginal = TutorialManager.Instance.GetOriginalTrans();

		//2.--复制目标物体到相应位置
		Transform targetTrans = m_TutorialPageList[0].transform.FindChild("Target");
		GameObject objTarget = CommonFuns.InstantiateObject(objOriginal, targetTrans);
		objTarget.transform.position = objOriginal.transform.position;
		objTarget.SetActive(true);

		//3.取原物体的设置（已复制后）
		SetTargetSetting(objTarget);

		//4.取原物体的“开关”信息，并适配
		Vector3 colliderSize = GetColliderSize(objOriginal);
		SetTargetCollider(colliderSize, objTarget.transform);

		//5.能够引导过来的目标物体的阴影与手指位置
		SetHandTransform(objTarget.transform);

		// The original's effect is closed only after the copy has been made and set up.
		TutorialManager.Instance.CloseOriginalEffect();
	}

	private void SetTargetSetting(GameObject targetObj)
	{
		if (targetObj == null)
		{
			return;
		}
		// Tweens are disabled so the copy holds still. Its own collider and button are disabled
		// because SetTargetCollider places the first page's collider over it to catch the tap.
		if(m_iTutorialID < DiffTypeSplit)
		{
			BoxCollider objCollider = targetObj.GetComponent<BoxCollider>();
			UIButton objButton = targetObj.GetComponent<UIButton>();
			TweenScale objScale = targetObj.GetComponent<TweenScale>();
			TweenPosition objPosition = targetObj.GetComponent<TweenPosition>();
			TweenColor objColor = targetObj.GetComponent<TweenColor>();
			TweenAlpha objAlpha= targetObj.GetComponent<TweenAlpha>();

			if (objScale!= null)
			{
				objScale.enabled = false;
			}
			if (objPosition != null)
			{
				objPosition.enabled = false;
			}
			if (objColor != null)
			{
				objColor.enabled = false;
			}
			if (objAlpha != null)
			{
				objAlpha.enabled = false;
			}
			if (objCollider != null)
			{
				objCollider.enabled = false;
			}
			if (objButton != null)
			{
				objButton.enabled = false;
			}
		}
	}

	private Vector3 GetColliderSize(GameObject originalObj)
	{
		if (originalObj == null)
		{
			return Vector3.zero;
		}
		Vector3 colliderSize = Vector3.zero;
		if(m_iTutorialID < DiffTypeSplit)
		{
			var boxCol = originalObj.GetComponent<BoxCollider>();
			if(boxCol != null)
			{
				colliderSize = boxCol.size;
			}
		}
		return colliderSize ;
	}

	/// <summary>
	/// 调整触控范围，默认暂不改变
	/// </summary>
	/// <param name="colliderSize">Collider size.</param>
	/// <param name="targetTrans">Target trans.</param>
	private void SetTargetCollider(Vector3 colliderSize, Transform targetTrans)
	{
		if (targetTrans == null)
		{
			return;
		}
		// The first page's BoxCollider is centred on the copy's local position and given the
		// original's collider size. The tap area therefore matches the highlighted object; an ID
		// of 100 gets size zero.
		BoxCollider m_Collider = m_TutorialPageList[0].GetComponent<BoxCollider>();
		if (m_Collider != null)
		{
			m_Collider.center = targetTrans.localPosition;
			m_Collider.size = colliderSize;
		}

		if(m_iTutorialID < DiffTypeSplit)
		{
			UISprite objSprite = targetTrans.GetComponent<UISprite>();
			if (objSprite != null)
			{
				objSprite.color = Color.white;
			}
		}
	}

	/// <summary>
	/// 设定手指位置，默认手指设置在物体下方某位置
	/// </summary>
	/// <param name="targetTrans">Target trans.</param>
	private void SetHandTransform(Transform targetTrans)
	{
		if (targetTrans == null)
		{
			return;
		}
		Transform HandTrans  = m_TutorialPageList[0].transform.FindChild("Dommy/sp_Hand");
		HandTrans.localPosition = targetTrans.localPosition;
		// The listed IDs put the hand 40 units below the target and rotate it 180 degrees. All
		// other IDs put it 40 units above, unrotated. For example, a target at (120, -60) gets the
		// hand at (120, -100) for ID 4 and at (120, -20) for ID 5.
		switch(m_iTutorialID)
		{
		case 0:
		case 1:
		case 4:
		case 7:
		case 14:
		case 17:
		case 18:
        case 10:
        case 30:
			HandTrans.localPosition = new Vector3(targetTrans.localPosition.x,targetTrans.localPosition.y - 40,targetTrans.localPosition.z);
			HandTrans.localRotation  = Quaternion.Euler(new  Vector3(0,0,180));
			break;
		default:
			HandTrans.localPosition = new Vector3(targetTrans.localPosition.x,targetTrans.localPosition.y + 40,targetTrans.localPosition.z);
			break;
		}
	}

	//设置sub panel depth
	private void SetSubPanelDepth(GameObject grd, int nPlus = 1)
	{
		if (grd.GetComponent<UIPanel>() != null && m_Panel != null)
		{
			UIPanel down = grd.GetComponent<UIPanel>();
			// The child panel goes nPlus above this one in both sorting order and depth: with this
			// panel at 5000 and nPlus = 1, Pages gets 5001. m_Panel must already be set, which
			// Start does before calling this.
			down.sortingOrder = m_Panel.sortingOrder + nPlus;
			
			down.depth = m_Panel.depth + nPlus;
			down.renderQueue = UIPanel.RenderQueue.Automatic;
		}
	}

	private void OnClickTutorial(GameObject obj)
	{
		// Page names are "Page_N", so Substring(5) gives N: "Page_3" is index 3. A click on any
		// page except the last moves to the next page. A click on the last page finishes the
		// tutorial, except for the four swipe IDs.
		int i = int.Parse(obj.name.Substring(5));
		if(i < m_TutorialPageList.Count - 1)
		{
			m_TutorialPageList[i].SetActive(false);
			m_TutorialPageList[i + 1].SetActive(true);
		}
		else
		{
			if ((m_iTutorialID != 111) &&
				(m_iTutorialID != 112) &&
				(m_iTutorialID != 121) &&
				(m_iTutorialID != 122))
			{
				TutorialFinish();
			}
		}
	}

	private void SwipeOperation()
	{
		if ((m_iTutorialID == 111) ||
			(m_iTutorialID == 112) ||
			(m_iTutorialID == 121) ||
			(m_iTutorialID == 122))
		{
			// This is polled every frame from Update. Each swipe ID accepts exactly one direction:
			// 111 Right, 112 Left, 121 Jump and 122 Duck.
			SwipeControllerCS.SwipeDirection directionID = GameDataManager.Instance.hSwipeControllerCS.getSwipeDirection();
			if(((directionID == SwipeControllerCS.SwipeDirection.Right) && (m_iTutorialID == 111)) ||
               ((directionID == SwipeControllerCS.SwipeDirection.Left) && (m_iTutorialID == 112)) ||
			   ((directionID == SwipeControllerCS.SwipeDirection.Jump) && (m_iTutorialID == 121)) ||
			   ((directionID == SwipeControllerCS.SwipeDirection.Duck) && (m_iTutorialID == 122)))
			{
				TutorialFinish();
			}
		}
	}

	private void TutorialFinish()
	{
		TutorialManager.Instance.OnClickFinish();
		this.enabled = false;	//no more TutorialUpdate until destroyed: it would mark a tutorial as still open
		GameObject.Destroy(this.gameObject);
	}
}
