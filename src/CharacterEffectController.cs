/*
 * The player's effect objects, under the child PlayerEffect: the slide dust (duck), the spinach
 * and ghost auras (the spinach power-up), the dizzy stars of a death and the hit particles shown
 * when an NPC is struck. A field the scene left empty is looked up under PlayerEffect by its
 * default name, and made there (hidden) when missing, so every user finds its object.
 */
using UnityEngine;

public class CharacterEffectController : MonoBehaviour
{
    public GameObject slidingEffect;
    public GameObject spinachEffect;
    public GameObject ghostEffect1;
    public GameObject giddyEffect;
    public ParticleSystem hitNpc;

    private Transform tEffectRoot;

    void Awake()
    {
        GameDataManager.Instance.hCharEffectCtrl = this;

        tEffectRoot = transform.Find("PlayerEffect");
        if (tEffectRoot == null)
        {
            GameObject root = new GameObject("PlayerEffect");
            root.transform.parent = transform;
            root.transform.localPosition = Vector3.zero;
            tEffectRoot = root.transform;
        }

        if (slidingEffect == null) slidingEffect = FindOrCreateEffect("Eff_Sliding");
        if (spinachEffect == null) spinachEffect = FindOrCreateEffect("Eff_Spinach01");
        if (ghostEffect1 == null) ghostEffect1 = FindOrCreateEffect("Eff_Ghost01");
        if (giddyEffect == null) giddyEffect = FindOrCreateEffect("Eff_Giddy");
        if (hitNpc == null)
        {
            GameObject hit = FindOrCreateEffect("Eff_HitNpc");
            hit.SetActive(true);
            hitNpc = hit.GetComponent<ParticleSystem>();
            if (hitNpc == null)
            {
                hitNpc = hit.AddComponent<ParticleSystem>();
            }
        }
    }

    /// <summary>
    /// Shows or hides the dizzy stars over the head.
    /// </summary>
    public void PlayGiddyEffect(bool play)
    {
        giddyEffect.SetActive(play);
    }

    private GameObject FindOrCreateEffect(string name)
    {
        Transform effect = tEffectRoot.Find(name);
        if (effect != null)
        {
            return effect.gameObject;
        }

        GameObject obj = new GameObject(name);
        obj.transform.parent = tEffectRoot;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(false);
        return obj;
    }
}
