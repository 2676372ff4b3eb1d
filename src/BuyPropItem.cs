/*
 * A shop slot for one ActiveItemType that shows how many the player owns and buys one more per
 * click on its Buy child. Start hides the count badge and shows it only when the count is above
 * zero. BuyProp repeats that check after each purchase.
 */
using UnityEngine;

public class BuyPropItem : MonoBehaviour
{
    public ActiveItemType itemType;
    private GameObject propNum;
    private UILabel propNumValue;
    private GameObject buyProp;

	void Start () {

        ActiveItem item = ActiveItemModule.Instance.GetActiveItem(itemType);
        int num = ActiveItemModule.Instance.GetCurrentNum(itemType);
        buyProp = transform.Find("Buy").gameObject;

        propNum = transform.Find("Icon/Num").gameObject;
        propNumValue = propNum.transform.Find("Value").GetComponent<UILabel>();
        propNum.SetActive(false);
        UIEventListener.Get(buyProp).onClick = (go) => { BuyProp(); };

        if (num > 0)
        {
            propNum.SetActive(true);
            propNumValue.text = num.ToString();
        }
	}

    /// <summary>
    /// Stops with a shortage tip when the player lacks the currency, or with a log message once the
    /// count has reached maxNum. Otherwise it adds one item, deducts the price, and refreshes the
    /// top status bar's currency. It then reports the purchase through SDKManager and updates the
    /// badge.
    /// </summary>
    public void BuyProp()
    {
        ActiveItem item = ActiveItemModule.Instance.GetActiveItem(itemType);
        if (!PlayerModule.Instance.IsCurrencyEnough(item.currencyType, item.price))
        {
            gFunction.CurrencyMinShortageTips(item.currencyType);
            return;
        }

        int num = ActiveItemModule.Instance.GetCurrentNum(itemType);
        
        if( num >= item.maxNum )
        {
            UnityEngine.Debug.Log("已达购买上限~！");
            return;
        }
        ActiveItemModule.Instance.AddActiveItem(itemType, 1);
        PlayerModule.Instance.ReduceCurrency(item.currencyType, item.price);
        UISystem.Instance.topStatusUIMgr.UpdateCurrency();
        SDKManager.Instance.UMActiveItemBuyEvent(itemType);

        num = ActiveItemModule.Instance.GetCurrentNum(itemType);
        if ( num > 0 )
        {
            propNum.SetActive(true);
            propNumValue.text = num.ToString();
        }
    }
}
