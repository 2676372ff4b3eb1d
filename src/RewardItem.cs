/*
 * Fills one reward cell from outside calls. Each setter finds its child widget by name on first
 * use and caches it in a field. SetIcon taking an id reads bg, so SetActiveObj or SetPassiveObj
 * must have run first. SetActiveObj and SetPassiveObj turn the same widgets on or off, and
 * SetPassiveObj also turns off the light sprite.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour
{
    private UISprite icon;
    private UISprite bg;
    private UISprite light;                                             //点亮发光
    private UISprite fragmentSprite;                                    //碎片显示
    private UILabel num;
    private UILabel name;
    private GameObject iconObj;                                         //激活图片大小资源
    private GameObject rewardTwo;

    public RewardItem()
    { }

    public void SetIcon(string iconName)
    {

        if (null == icon)
        {
            icon = transform.Find("ItemIcon").GetComponent<UISprite>();
        }


        icon.spriteName = iconName;
    }

    /// <summary>
    /// Gets the frame and icon sprite names for the id through gFunction, sizes both to their
    /// source images, then scales the icon to 0.9. Only ids that gFunction treats as fragments, but
    /// not as character fragments, get the fragment marker.
    /// </summary>
    public void SetIcon(int id)
    {

        if (null == icon)
        {
            icon = transform.Find("ItemIcon").GetComponent<UISprite>();
        }

        if(null == iconObj)
        {
            iconObj = transform.FindChild("ItemIcon").gameObject;
        }
        bg.spriteName = gFunction.GetQualitySpriteName(id.ToString());
        bg.MakePixelPerfect();                                          //设置图片资源为原图大小
        icon.spriteName = gFunction.GetIconSpriteName(id.ToString());
        icon.MakePixelPerfect();                                        //设置图片资源为原图大小

        iconObj.transform.localScale = new Vector3(0.9f, 0.9f, 1);      //激活框缩小0.9倍

        //判断id是否属于碎片
        if (gFunction.IsFragmentIdName(id.ToString()))
        {
            if (!gFunction.IsCharFragmentIdName(id.ToString()))          //配件碎片
            {
                //碎片展示
                SetFragmentDisplay();
            }
        }
    }

    public void SetIcon(UIAtlas iconAtlas, string iconName)
    {

        if (null == icon)
        {
            icon = transform.Find("ItemIcon").GetComponent<UISprite>();
        }
        icon.atlas = iconAtlas;
        icon.spriteName = iconName;
    }

    /// <summary>
    /// The double marker is hidden first and shown again only when flag is true and at least one
    /// LuckyHamburger passive item is owned.
    /// </summary>
    public void SetTwo(bool flag)
    {
        if (null == rewardTwo)
        {
            rewardTwo = transform.FindChild("double").gameObject;
        }
        rewardTwo.SetActive(false);
        if (PassiveItemModule.GetInstance().ItemDataDic[PassiveItemType.LuckyHamburger].currentNum > 0)
        {
            if (flag)
            {
                rewardTwo.SetActive(true);
            }
            else
            {
                rewardTwo.SetActive(false);
            }
        }
    }

    public void SetItemNum(int number)
    {
        if (null == num)
        {
            num = transform.FindChild("numLabel").GetComponent<UILabel>();
        }
        // A count of 3 shows as "x3".
        num.text = "x" + number;
    }

    public void SetItemName(string value)
    {
        if (null == name)
        {
            name = transform.FindChild("nameLabel").GetComponent<UILabel>();
        }
        name.text = value;
    }

    public void SetActiveObj()
    {
        if (null == icon)
        {
            icon = transform.Find("ItemIcon").GetComponent<UISprite>();
        }
        if (null == num)
        {
            num = transform.FindChild("numLabel").GetComponent<UILabel>();
        }
        if (null == name)
        {
            name = transform.FindChild("nameLabel").GetComponent<UILabel>();
        }
        if (null == bg)
        {
            bg = transform.FindChild("Bg").GetComponent<UISprite>();
        }

        icon.enabled = true;
        num.enabled = true;
        name.enabled = true;
        bg.enabled = true;

    }

    /// <summary>
    /// Disables the renderers rather than the GameObjects, so the children stay active;
    /// SetActiveObj re-enables the same widgets except light.
    /// </summary>
    public void SetPassiveObj()
    {
        if (null == bg)
        {
            bg = transform.FindChild("Bg").GetComponent<UISprite>();
        }
        if (null == icon)
        {
            icon = transform.Find("ItemIcon").GetComponent<UISprite>();
        }
        if (null == num)
        {
            num = transform.FindChild("numLabel").GetComponent<UILabel>();
        }
        if (null == name)
        {
            name = transform.FindChild("nameLabel").GetComponent<UILabel>();
        }
        if (null == light)
        {
            light = transform.FindChild("light").GetComponent<UISprite>();
        }

        icon.enabled = false;
        num.enabled = false;
        name.enabled = false;
        bg.enabled = false;
        light.enabled = false;
    }

    //碎片显示设置
    private void SetFragmentDisplay()
    {
        if (null == fragmentSprite)
        {
            fragmentSprite = transform.Find("fragment").GetComponent<UISprite>();
        }
        fragmentSprite.gameObject.SetActive(true);
    }

}
