/*
 * Fills one leaderboard row with rank, name, score, distance and icon. Each setter finds its child
 * widget on first use and caches it. SetRank shows a sprite for ranks up to 3 and a number label
 * otherwise. SetSelfName and SetSelfLabelColor mark the viewer's own row with a fixed name and a
 * fixed color.
 */
using UnityEngine;

public class PartnerRankItem : MonoBehaviour
{
    private GameObject selfBackground;
    private UILabel rankLabel;
    private UILabel nameLabel;
    private UILabel scoreLabel;
    private UILabel distanceLabel;
    private UISprite rankSprite;
    private UISprite otherRankSprite;
    private UISprite iconSprite;
    private UISprite bgFrameSprite;

    public void SetIsSelf(bool isSelf)
    {
    }

    /// <summary>
    /// 设置自己文字的颜色
    /// </summary>
    public void SetSelfLabelColor()
    {
        // Unity colors take channels from 0 to 1, so each byte value is divided by 255.
        Color myColor = new Color(4f / 255f, 119f / 255f, 31f / 255f);
        // These lookups run on every call and are not cached. They reach the same Name and
        // Distance children that SetName and SetDistance use.
        transform.FindChild("Name").GetComponent<UILabel>().color = myColor;
        transform.FindChild("Distance").GetComponent<UILabel>().color = myColor;
    }

    /// <summary>
    /// 设置自己的名字
    /// </summary>
    public void SetSelfName()
    {
        transform.FindChild("Name").GetComponent<UILabel>().text = "我";
    }

    /// <summary>
    /// This overload ignores the icon and only shows the frame sprite under SelfBackground.
    /// </summary>
    public void SetIcon()
    {
        if (bgFrameSprite == null)
        {
            bgFrameSprite = transform.Find("SelfBackground/bg_frame").GetComponent<UISprite>();
        }

        bgFrameSprite.gameObject.SetActive(true);
    }

    public void SetIcon(UIAtlas iconAtlas, string iconName)
    {
        if (iconSprite == null)
        {
            iconSprite = transform.Find("Icon/Value").GetComponent<UISprite>();
        }

        // The atlas is set before the sprite name, so the name is looked up in the new atlas.
        iconSprite.atlas = iconAtlas;
        iconSprite.spriteName = iconName;
    }

    public void SetRank(int rank)
    {
        if (rankSprite == null)
        {
            rankSprite = transform.FindChild("Rank/Value1").GetComponent<UISprite>();
        }

        if (rankLabel == null)
        {
            rankLabel = transform.FindChild("Rank/Value2").GetComponent<UILabel>();
        }

        if (otherRankSprite == null)
        {
            otherRankSprite = transform.FindChild("Rank/Value3").GetComponent<UISprite>();
        }

        // Ranks of 0 or below also take this branch. They show the sprite but leave its previous
        // sprite name unchanged.
        if (rank <= 3)
        {
            if (rankLabel.gameObject.activeSelf)
            {
                rankLabel.gameObject.SetActive(false);
            }

            if (!rankSprite.gameObject.activeSelf)
            {
                rankSprite.gameObject.SetActive(true);
            }

            if (rank == 1)
            {
                rankSprite.spriteName = "icon_one";
            }
            else if (rank == 2)
            {
                rankSprite.spriteName = "icon_two";
            }
            else if (rank == 3)
            {
                rankSprite.spriteName = "icon_three";
            }
        }
        else
        {
            if (rankSprite.gameObject.activeSelf)
            {
                rankSprite.gameObject.SetActive(false);
            }

            if (!rankLabel.gameObject.activeSelf)
            {
                rankLabel.gameObject.SetActive(true);
                // The extra sprite turns on together with the label, but only when the label was
                // inactive.
                otherRankSprite.gameObject.SetActive(true);
            }

            rankLabel.text = string.Empty + rank;
        }
    }

    public void SetName(string name)
    {
        if (nameLabel == null)
        {
            nameLabel = transform.FindChild("Name").GetComponent<UILabel>();
        }

        nameLabel.text = name;
    }

    public void SetScore(int score)
    {
        if (scoreLabel == null)
        {
            scoreLabel = transform.FindChild("Score").GetComponent<UILabel>();
        }

        // N0 adds culture-dependent group separators and no decimals, e.g. 1234567 becomes
        // "1,234,567" under an English culture.
        scoreLabel.text = string.Format("{0:N0}", score);
    }

    public void SetDistance(int distance)
    {
        if (distanceLabel == null)
        {
            distanceLabel = transform.FindChild("Distance").GetComponent<UILabel>();
        }

        // The distance is shown as a whole number with the unit appended.
        distanceLabel.text = distance + "米";
    }
}
