/*
 * A floating prompt label. Start sets bounce easing on its position tween, SetPromptTextLabel sets
 * the text, and Update removes the object once 0.8 s have passed.
 */
using UnityEngine;

/// <summary>
/// 飘字类
/// </summary>

public class PromptText : MonoBehaviour
{

    private UILabel PromptTextLabel;
    private TweenPosition tweenerPromptText;
    private float fTime;

	// Use this for initialization
	void Start ()
    {
        tweenerPromptText = gameObject.transform.GetComponent<TweenPosition>();
        tweenerPromptText.method = UITweener.Method.BounceIn;
	}
    void Update()
    {
        // Time adds up from the first frame and is not reset when the text changes.
        fTime += Time.deltaTime;
        if (fTime >= 0.8f)
        {
            Delete();
            fTime = 0;
        }
    }
    public void SetPromptTextLabel(string value)
    {
        if (PromptTextLabel == null)
        {
            PromptTextLabel = transform.GetComponent<UILabel>();
        }
        PromptTextLabel.text = value;
    }

    public void Delete()
    {
        // DestroyImmediate removes the object within the same frame, not at the end of it.
        DestroyImmediate(gameObject);
    }
}
