/*
 * Shows one lottery prize slot: an icon over a quality background, an optional x count, pet and
 * fragment outer effects, and a fly-in animation followed by a light flash. Child objects and
 * tweens are looked up once in Start. Every public setter first calls Start while m_bInit is still
 * false, so callers may set up the item right after instantiating it, before Unity has run Start.
 */
using UnityEngine;

public class LotteryPrizeItem : MonoBehaviour
{
	Transform m_Transform;
	GameObject obj_Circle;				// 宠物圆圈效果
	GameObject obj_Fragment;			// 碎片外圈效果
	UISprite sp_Background;
	UISprite sp_Icon;
	UILabel lb_Num;

	TweenPosition tp_Main;
	TweenRotation tr_Main;
	TweenAlpha ta_Light;

	/// <summary>
	/// Set by the first Start call, so the child lookups are not repeated when a setter has already
	/// run Start and Unity calls it again later.
	/// </summary>
	bool m_bInit = false;

	public static string Name { get { return typeof(LotteryPrizeItem).Name; } }

	#region MonoBehaviour

	void Start()
	{
		if(!m_bInit)
		{
			m_bInit = true;
			if(m_Transform == null) {
				m_Transform = transform;
			}
			obj_Circle = m_Transform.FindChild("Circle").gameObject;
			obj_Fragment = m_Transform.FindChild("Fragment").gameObject;
			sp_Icon = m_Transform.FindChild("Icon").GetComponent<UISprite>();
			sp_Background = m_Transform.FindChild("Background").GetComponent<UISprite>();
			lb_Num = m_Transform.FindChild("Num").GetComponent<UILabel>();
			tp_Main = GetComponent<TweenPosition>();
			tr_Main = GetComponent<TweenRotation>();
			ta_Light = m_Transform.FindChild("Light").GetComponent<TweenAlpha>();
		}
	}
	#endregion

	public void SetNum(int num)
	{
		if(!m_bInit) {
			Start();
		}
		// Zero hides the count label; any other value shows it with an x prefix, e.g. 5 becomes
		// "x5".
		if(num != 0) {
			lb_Num.text = ("x" + num);
			lb_Num.gameObject.SetActive(true);
		}
		else {
			lb_Num.gameObject.SetActive(false);
		}
	}

	public void SetBackground(string iconName)
	{
		if (!m_bInit) {
			Start();
		}
		sp_Background.spriteName = iconName;
	}

	public void SetBackground(UIAtlas atlas, string iconName)
	{
		if (!m_bInit) {
			Start();
		}
		sp_Background.atlas = atlas;
		sp_Background.spriteName = iconName;
	}

	/// <summary>
	/// 使用确定格式的sprite名称设置Sprite
	/// eg. icon_10101, icon_40101, icon_20101
	/// </summary>
	/// <param name="iconName"></param>
	public void SetIcon(string iconName)
	{
		if(!m_bInit) {
			Start();
		}
		// The circle and fragment effects are only switched on here, never off, so an item reused
		// for another prize keeps any effect turned on earlier.
		if(gFunction.IsPetIdName(iconName)) {
			obj_Circle.SetActive(true);
		}

		if(gFunction.IsFragmentIdName(iconName)) {
			if(!gFunction.IsCharFragmentIdName(iconName)) { // 碎片除了人物不显示外圈效果
				obj_Fragment.SetActive(true);
			}
		}

		sp_Background.spriteName = gFunction.GetQualitySpriteName(iconName);
		sp_Background.MakePixelPerfect();
		sp_Icon.spriteName = gFunction.GetIconSpriteName(iconName);
		sp_Icon.MakePixelPerfect();
		// Set after MakePixelPerfect so the 90% shrink applies to the icon's pixel-perfect size.
		sp_Icon.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
	}

	public void SetIcon(UIAtlas atlas, string iconName)
	{
		if(!m_bInit) {
			Start();
		}
		sp_Icon.atlas = atlas;
		// Only the suffix is passed in, e.g. "10101" selects sprite "icon_10101" in the given
		// atlas.
		sp_Icon.spriteName = "icon_" + iconName;
	}

	public void PlayTweenAnim(float mainTime, Vector3 v3TweenPosFrom, Vector3 v3TweenPosTo)
	{
		if(!m_bInit) {
			Start();
		}
		ta_Light.gameObject.SetActive(true);
		// Both tweens are reset before their settings change so each call replays from the start;
		// position and rotation share mainTime, so they end together.
		tp_Main.ResetToBeginning();
		tr_Main.ResetToBeginning();
		tp_Main.duration = tr_Main.duration = mainTime;
		tp_Main.from = v3TweenPosFrom;
		tp_Main.to = v3TweenPosTo;
		tp_Main.PlayForward();
		tr_Main.PlayForward();
		// The light flash starts only once the rotation finishes, and the light object is hidden
		// again when its fade ends. SetOnFinished replaces earlier callbacks, so repeated plays do
		// not stack handlers.
		tr_Main.SetOnFinished(new EventDelegate(delegate() {
			ta_Light.ResetToBeginning();
			ta_Light.PlayForward();
			ta_Light.SetOnFinished(new EventDelegate(delegate() {
				ta_Light.gameObject.SetActive(false);
			}));
		}));
	}
}
