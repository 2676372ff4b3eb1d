/*
 * Looks up the pet gift screen's widgets by child path under the scene root registered for this
 * screen's name, and keeps them in public fields for the manager to fill in and wire up. The root
 * must already exist when the constructor runs, and every path must match the scene hierarchy.
 */
using UnityEngine;

public class GoodGiftPetUI
{
    public GameObject getBtn;
    public GameObject exitBtn;
    public GameObject pet;
    public GameObject Pet_004;
    public GameObject Pet_005;
    public GameObject Pet_006;
    public UILabel getBtnLabel;
    public UILabel titleLabel;

    public GoodGiftPetUI()
    {
        Transform sceneRoot = UISystem.Instance.FindSceneRoot(UIName);
        getBtn = sceneRoot.Find("GetBtn").gameObject;
        exitBtn = sceneRoot.Find("ExitBtn").gameObject;
        pet = sceneRoot.Find("Pet").gameObject;
        // These three views sit under Pet, and the manager shows one of them at a time.
        Pet_004 = sceneRoot.Find("Pet/pet_004").gameObject;
        Pet_005 = sceneRoot.Find("Pet/pet_005").gameObject;
        Pet_006 = sceneRoot.Find("Pet/pet_006").gameObject;
        getBtnLabel = sceneRoot.Find("GetBtn/Value").GetComponent<UILabel>();
        titleLabel = sceneRoot.Find("Title/Value").GetComponent<UILabel>();
    }

    //界面名称
    public static string UIName
    {
        get
        {
            return typeof(GoodGiftPetUI).Name;
        }
    }
}
