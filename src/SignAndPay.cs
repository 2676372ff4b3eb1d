/// <summary>
/// SignInItem pairs a day with a reward item. RechargeData ties cash and payment ids, a discount
/// and an item.
/// </summary>
public class SignInItem
{
	public int day;
	public GameItem item = new GameItem(1,1,1);

	public override string ToString()
	{
		return "Day: " + day + " Item: " + item.ToString();
	}
}

public class RechargeData
{
	public int cashID;
	public int iapID;	//支付点(IAPItem)
	public int discount;
	public GameItem item = new GameItem(1,1,1);
}
