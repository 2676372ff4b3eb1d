/// <summary>
/// Holds an id and a times count, both set by the constructor.
/// </summary>
public class BossEncounter
{
	public int id;
	public int times;
		
	public BossEncounter(int id, int times)
	{
		this.id = id;
		this.times = times;
	}
}
