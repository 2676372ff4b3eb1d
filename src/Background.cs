/*
 * Turns one-finger horizontal swipes on iOS and Android into a direction stored in the static
 * touchDir, which every Background instance and subclass shares. Each Update first detects the
 * swipe and then calls SweepControl, which does nothing in the base class. BackgroundChar and
 * BackgroundPet act on the direction and reset it to Stop, each only while its own static
 * bCanSwiep flag is set.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    protected static Dir touchDir = Dir.Stop;

    private Vector3 prePos;
    private Vector3 curPos;

    void Update()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // A touchCount above 0 and at most 1 means exactly one finger. The start position is
            // recorded when that finger goes down.
            if (Input.touchCount > 0 && Input.touchCount <= 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    prePos = Input.GetTouch(0).position;
                }
            }

            if (Input.touchCount > 0 && Input.touchCount <= 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    curPos = Input.GetTouch(0).position;
                    // A swipe needs to travel at least 180 pixels horizontally while moving less
                    // than 100 vertically. Moving right, for example from x 100 to x 320 with y
                    // shifting 40, gives Left. Moving left by 180 or more gives Right.
                    if (curPos.x - prePos.x >= 180 && Mathf.Abs(curPos.y - prePos.y) < 100)
                    {
                        touchDir = Dir.Left;
                    }
                    if (curPos.x - prePos.x <= -180 && Mathf.Abs(curPos.y - prePos.y) < 100)
                    {
                        touchDir = Dir.Right;
                    }
                }
            }
        }

        SweepControl();
    }

    public virtual void SweepControl()
    {
    }

    /// <summary>
    /// Lets other code set or clear the shared direction that the next SweepControl will act on.
    /// </summary>
    public static void SetCurrentSwiepState(Dir c_touchDir)
    {
        touchDir = c_touchDir;
    }
}

public class BackgroundChar : Background
{
    public static bool bCanSwiep = true;

    public override void SweepControl()
    {
        if (bCanSwiep)
        {
            switch (touchDir)
            {
                case Dir.Left:
                             UISystem.Instance.characterSelectUIMgr.OnClickLeftButton(gameObject);
                             touchDir = Dir.Stop;
                             break;

                case Dir.Right:
                             UISystem.Instance.characterSelectUIMgr.OnClickRightButton(gameObject);
                             touchDir = Dir.Stop;
					break;
            }
        }
    }
}

public class BackgroundPet : Background
{
    public static bool bCanSwiep = true;

    public override void SweepControl()
    {
        if (bCanSwiep)
        {
            switch (touchDir)
            {
                case Dir.Left:
                    // Pet selection maps Left to the right-select button and Right to the
                    // left-select button, the reverse of BackgroundChar.
                    UISystem.Instance.petUIMgr.OnClickRightSelectButton(gameObject);
                    touchDir = Dir.Stop;
                    break;

                case Dir.Right:
                    UISystem.Instance.petUIMgr.OnClickLeftSelectButton(gameObject);
                    touchDir = Dir.Stop;
                    break;
            }
        }
    }

}
