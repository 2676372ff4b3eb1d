/*
 * Sets up one star-reward cell on demand. Each setter finds and caches its own child node the
 * first time it is called, so the setters can be called in any order without a separate init step.
 * SetIcon derives both the quality background and the icon from the same name. SetAnimState shows
 * or hides the "ItemAnim" child.
 */
using UnityEngine;

public class StarRewardItem : MonoBehaviour
{
    #region Property

    public static string Name { get { return typeof(StarRewardItem).Name; } }

    #endregion Property

    #region Private Member

    private GameObject obj_Anim;//动画
    private UILabel numLabel; //数字
    private UISprite iconSprite; //图标
    private UISprite sp_Quality;//道具品质
    #endregion Private Member

    #region Public Method

    public  void SetNum(int num)
    {
        if (numLabel == null)
        {
            numLabel = transform.FindChild("Num").GetComponent<UILabel>();
        }
        numLabel.text = "x" + num;

    }
    /// <summary>
    /// 设置图标
    /// </summary>
    /// <param name="iconName"></param>
	public void SetIcon(string iconName)
	{
		if (iconSprite == null)
		{
			iconSprite = transform.FindChild("Icon").GetComponent<UISprite>();
		}
		if (sp_Quality == null)
		{
			sp_Quality = transform.FindChild ("Background").GetComponent<UISprite> ();
		}
		sp_Quality.spriteName = gFunction.GetQualitySpriteName (iconName);
		sp_Quality.MakePixelPerfect();
		iconSprite.spriteName = gFunction.GetIconSpriteName(iconName);
		iconSprite.MakePixelPerfect();
		// MakePixelPerfect first sizes the icon to its sprite. The icon is then scaled to 90% in x
		// and y, while the background keeps its pixel-perfect size.
		iconSprite.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
	}
    /// <summary>
    /// 设置动画状态
    /// </summary>
    /// <param name="isOpen"></param>
    public void SetAnimState(bool isOpen)
    {
        if (obj_Anim == null)
        {
            obj_Anim = transform.FindChild("ItemAnim").gameObject;
        }
        if (obj_Anim != null)
        {
            obj_Anim.SetActive(isOpen);
        }
    }
    #endregion Public Method

}
