/*
 * Plays the startup logos one after another on the Boot coroutine runner, each for the duration of
 * its own TweenAlpha. Init reads those durations and sums them into LogoTime, so callers get the
 * length of the whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoUIMgr : BaseUIMgr
{
    LogoUI logoUI;
    float totalLogoTime = 0;
    List<float> logoDurList = new List<float>();

    public LogoUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(LogoUI.UIName, this);
    }

    public override void Init()
    {
        logoUI = new LogoUI();
        for (int i = 0; i < logoUI.objLogoList.Count; i++)
        {
            TweenAlpha tw = logoUI.objLogoList[i].GetComponent<TweenAlpha>();
            logoDurList.Add(tw.duration);
            totalLogoTime += tw.duration;
        }
    }

    public override void Open()
    {
        Boot.Instance.StartCoroutine(SwitchLogo());
    }

    public override void Close()
    {
        Boot.Instance.StopCoroutine("SwitchLogo");
    }

    public override void Destroy()
    {
        Boot.Instance.StopCoroutine("SwitchLogo");
    }

    IEnumerator SwitchLogo()
    {
        foreach (GameObject obj in logoUI.objLogoList)
        {
            obj.SetActive(false);
        }
        for (int i = 0; i < logoUI.objLogoList.Count; i++)
        {
            logoUI.objLogoList[i].SetActive(true);
            // The previous logo is hidden only after the next one is shown.
            if (i > 0)
                logoUI.objLogoList[i - 1].SetActive(false);
            // The wait is that logo's tween duration; after the last wait, the final logo stays
            // active.
            yield return new WaitForSeconds(logoDurList[i]);
        }
    }

    public float LogoTime
    {
        get { return totalLogoTime; }
    }
}
