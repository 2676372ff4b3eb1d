/*
 * Reveals the level-select map. On a repeat visit, Init shows every object at once with animators
 * off. On a first visit, PlayShowAnim activates the decorative objects one by one, then each
 * level's items, popping the first item of each level. At the end it opens touch input, picks the
 * player and marks the scene visited. It also runs the select-level tutorial check once per
 * session.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class LevelInfo
{
    public GameObject[] Items;
}

public class MapSelect : MonoBehaviour
{
    public static bool m_bFinish = false;

    public LevelInfo[] Level;
    public GameObject[] animObjects;

    public void Init()
    {
        // getScene is 1-based, hence the minus one when indexing isFirstEnterMap.
        if (!GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene() - 1])
        {
            foreach (GameObject go in animObjects)
            {
                go.SetActive(true);
                Animator anim = go.transform.GetComponent<Animator>();
                anim.enabled = false;
            }
            for (int i = 0; i < Level.Length; i++)
            {
                foreach (GameObject go in Level[i].Items)
                {
                    go.SetActive(true);
                }
            }
        }
    }

    public IEnumerator PlayShowAnim()
    {
        foreach (GameObject go in animObjects)
        {
            go.SetActive(true);

            yield return new WaitForSeconds(0.25f);
        }

        for (int i = 0; i < Level.Length; i++)
        {
            foreach (GameObject go in Level[i].Items)
            {
                go.SetActive(true);

                if (go == Level[i].Items[0])
                {
                    GameObject mainCamera = transform.Find("Main Camera").gameObject;
                    Transform point = transform.Find("stage_box/" + (i + 1));

                    // The pop ends at a size set by distance to the camera: 180 / 150 gives 1.2
                    // and 180 / 90 gives 2, so farther stages end smaller.
                    float scale = 180 / Vector3.Distance(point.position, mainCamera.transform.position);

                    go.transform.localScale = new Vector3(0, 0, 0);
                    // The first item grows from 0 to 1.2 in 0.06 s, then to that scale in 0.02 s;
                    // other items wait the same 0.08 s, so every item takes one equal step.
                    TweenScale tweener = TweenScale.Begin(go, 0.06f, new Vector3(1.2f, 1.2f, 1.2f));
                    yield return new WaitForSeconds(0.06f);
                    TweenScale tweenerT = TweenScale.Begin(go, 0.02f, Vector3.one * scale);
                    yield return new WaitForSeconds(0.02f);
                }
                else
                {
                    yield return new WaitForSeconds(0.08f);
                }
            }
        }

        yield return new WaitForSeconds(0.4f);

        UISystem.Instance.selectLevelUIMgr.OpenTouchScene();

        UISystem.Instance.selectLevelUIMgr.ChoosePlayer();

        GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene() - 1] = false;

        // Static, so the tutorial check runs once per app session across all map scenes.
        if (!m_bFinish)
        {
            m_bFinish = true;
            TutorialManager.Instance.CheckSelectLevelTutorial();
        }
    }

    public void SetItemObj(int num, GameObject obj)
    {
        // Replaces the first item of a level, which is the one PlayShowAnim pops.
        Level[num].Items[0] = obj;
    }
}
