using UnityEngine;

public class RewardValue : MonoBehaviour 
{
    private UILabel rewardValue;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetValue(string value)
    {
        if(null == rewardValue)
        {
            rewardValue = transform.GetComponent<UILabel>();
        }

        rewardValue.text = value;
    }
}
