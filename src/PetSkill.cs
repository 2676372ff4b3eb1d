/*
 * Plays a short pop-up for a pet skill. On Start it shows the one icon child that matches the
 * current pet's id, then runs a timed sequence. The sequence is a 0.15 s scale tween, a 1 s wait,
 * a 0.8 s move and shrink, and destruction 0.6 s later. The object is destroyed before the 0.8 s
 * tweens reach their end.
 */
using UnityEngine;
using System.Collections;

public class PetSkill : MonoBehaviour
{
    private GameObject icon1;
    private GameObject icon2;
    private GameObject icon3;

    void Start()
    {
        if (icon1 == null)
        {
            icon1 = transform.Find("Icon1").gameObject;
        }

        if (icon2 == null)
        {
            icon2 = transform.Find("Icon2").gameObject;
        }

        if (icon3 == null)
        {
            icon3 = transform.Find("Icon3").gameObject;
        }

        // Ids other than these three leave all three icons in their prefab state.
        if (GameDataManager.Instance.hPetControllerCS.petData.id == 20002)
        {
            icon1.SetActive(true);
            icon2.SetActive(false);
            icon3.SetActive(false);
        }
        else if (GameDataManager.Instance.hPetControllerCS.petData.id == 20003)
        {
            icon1.SetActive(false);
            icon2.SetActive(true);
            icon3.SetActive(false);
        }
        else if (GameDataManager.Instance.hPetControllerCS.petData.id == 20006)
        {
            icon1.SetActive(false);
            icon2.SetActive(false);
            icon3.SetActive(true);
        }
        StartCoroutine(Move());
    }
    public void PetSkillScale()
    {
        iTween.ScaleAdd(gameObject, new Vector3(0, 0, 0), 0.15f);
    }
    public void PetSkillMove()
    {
        // Target is 100 right and 500 up from the current world position, reached over 0.8 s while
        // iTween scales the object to zero.
        TweenPosition.Begin(gameObject, 0.8f, new Vector3(transform.position.x + 100, transform.position.y + 500, transform.position.z));
        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.8f, "scale", new Vector3(0, 0, 0)));
    }
    public void PetSkillClose()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// Total lifetime is about 1.6 s after Start.
    /// </summary>
    private IEnumerator Move()
    {
        PetSkillScale();
        yield return new WaitForSeconds(1f);
        PetSkillMove();
        yield return new WaitForSeconds(0.6f);
        PetSkillClose();
    }
}
