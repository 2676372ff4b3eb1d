/// <summary>
/// A reward entry: a type string that RewardTools matches, and its amount.
/// </summary>
public class RewardInfo {
  public string type;
  public int num;
}
