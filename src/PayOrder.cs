/// <summary>
/// Plain pair of a currency type and an integer amount.
/// </summary>
public class PayOrder
{
	public CurrencyType currency;
	public int amount;
}
