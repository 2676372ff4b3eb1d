/*
 * Fills one entry of the reward popup with an icon, a quality background and an "x N" count. The
 * ItemIdAndCount overload does all of this from a reward id, while the atlas overload only swaps
 * the icon sprite. Child references are found on first use and cached.
 */
using UnityEngine;

public class AchievementSuccessItem : MonoBehaviour
{
    private UILabel RewardNumLabel;
    private UISprite RewardSprite;
    private UISprite sp_Background;
	private GameObject RewardIcon;

    public void SetRewardNumLabel(string RewardNum)
    {
        if (RewardNumLabel == null)
        {
            RewardNumLabel = transform.Find("Num").GetComponent<UILabel>();
        }
        RewardNumLabel.text = "x " + RewardNum;
    }

    public void SetRewardIcon(UIAtlas iconAtlas, string iconName)
    {
        if (RewardSprite == null)
        {
            RewardSprite = transform.Find("Reward").GetComponent<UISprite>();
        }
        RewardSprite.atlas = iconAtlas;
        RewardSprite.spriteName = iconName;
    }

    public void SetRewardIcon(ItemIdAndCount data)
    {
        if (RewardSprite == null)
        {
            RewardSprite = transform.Find("Reward").GetComponent<UISprite>();
        }
        if (RewardNumLabel == null)
        {
            RewardNumLabel = transform.Find("Num").GetComponent<UILabel>();
        }
		if (RewardIcon == null){
			RewardIcon = transform.Find("Reward/Icon").gameObject;
		}
		if (sp_Background == null){
			sp_Background = transform.FindChild("Background").GetComponent<UISprite>();
		}

		// The Icon overlay is shown only for fragment ids that are not character fragments, and it
		// is explicitly hidden in every other case.
		if (gFunction.IsFragmentIdName(data.rewardItemId.ToString()) && !gFunction.IsCharFragmentIdName(data.rewardItemId.ToString())){
			RewardIcon.SetActive(true);
		} else {
			RewardIcon.SetActive(false);
		}
		sp_Background.spriteName = gFunction.GetQualitySpriteName (data.rewardItemId.ToString());
		RewardSprite.spriteName = gFunction.GetIconSpriteName(data.rewardItemId.ToString());
		
		sp_Background.MakePixelPerfect ();
		RewardSprite.MakePixelPerfect ();
		// The 0.9 scale is applied after MakePixelPerfect so that call does not undo it. The count
		// label then reads, for example, "x 5".
		RewardSprite.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
        RewardNumLabel.text = "x " + data.rewardItemCount.ToString();
    }
}
