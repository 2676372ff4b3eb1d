/// <summary>
/// Plain record of a ranking entry: name, score, rank and distance.
/// </summary>
public class RankInfo
{
	public string sName;
	public int iScore;
	public int iRank;
	public int iDistance;
}
