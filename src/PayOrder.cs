public class PayOrder
{
	public Currency currency;
	public int amount;
}
