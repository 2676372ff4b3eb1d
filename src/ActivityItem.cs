/*
 * Sets up one activity banner. Clicking anywhere on it starts the given activity, and the
 * background texture comes from ActivityModule by activity type. For a run from March 5 to April
 * 2, the date label reads "活动时间: 3月5日-4月2日".
 */
using UnityEngine;

public class ActivityItem : MonoBehaviour
{
    public void Init(BaseActivity activity)
    {
        GameObject background = transform.Find("Background").gameObject;
        UIEventListener.Get(transform.gameObject).onClick = (go) =>
        {
            activity.StartActivity();
        };
        UITexture bg = background.GetComponent<UITexture>();
        bg.mainTexture = ActivityModule.Instance.GetActivityPicture(activity.activityType);
        UILabel date = transform.Find("Date").GetComponent<UILabel>();
        date.text = "活动时间: " + activity.startDate.ToString("M月d日") + "-" + activity.endDate.ToString("M月d日");
    }

}
