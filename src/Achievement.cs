/// <summary>
/// Player progress for one achievement; CreateFromData copies only id and type, leaving count and
/// state default.
/// </summary>
public  class Achievement{

	public int id;

	public AchievementType type;

	public int count;

	public AchievementState state;

	public static Achievement CreateFromData(AchievementData data){

		Achievement temp = new Achievement ();
		temp.id = data.id;
		temp.type = data.type;
		return temp;
	}
}
