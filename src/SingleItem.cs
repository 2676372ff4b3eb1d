/*
 * Fills a reward cell from a GameItem: the background sprite follows the item's quality, the icon
 * is picked by type, and the label reads "x" plus the count.
 */
using UnityEngine;

public class SingleItem : MonoBehaviour
{
    public void Init(GameItem item)
    {
		UISprite background = transform.Find("Background").GetComponent<UISprite>();;
		UISprite icon = transform.Find("Icon").GetComponent<UISprite>();;

        ItemQuality quality = ItemModule.Instance.GetItemQuality(item);
        background.spriteName = gFunction.GetQualitySpriteName(quality);

		// Types 1, 2 and 3 look up the icon by type number, so every item of one of those types
		// shows the same icon. All other types use the item id.
		switch (item.type)
		{
			case 1:
			case 2:
			case 3:
				icon.spriteName = gFunction.GetIconSpriteName(item.type.ToString());
				break;
			default:
				icon.spriteName = gFunction.GetIconSpriteName(item.id.ToString());
				break;
		}

		UILabel num = transform.Find("Num").GetComponent<UILabel>();
		num.text = "x" + item.num.ToString();

       
    }
}
