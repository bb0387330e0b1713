/// <summary>
/// One booster of a daily reward and how many of it are given.
/// </summary>
public class DailyRewardItem
{
	public BoostType Type { get; private set; }
	public int Amount { get; private set; }

	public DailyRewardItem(BoostType type, int amount)
	{
		Type = type;
		Amount = amount;
	}
}
