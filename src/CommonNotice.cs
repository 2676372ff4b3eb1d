/// <summary>
/// Plain record of a notice: an id plus title, content, type and start-time strings.
/// </summary>
public class CommonNotice
{
	public int id;
	public string sTitle;
	public string sContent;
	public string sType;
	public string sStartTime;
}
