/// <summary>
/// Plain holder for a reward's type, amount and extra id.
/// </summary>
public class RewardInfo
{
	public RewardType reward;
	public int amount;
	public int extraID;

	public RewardInfo(RewardType reward, int amount, int extraID = -1)
	{
		this.reward = reward;
		this.amount = amount;
		this.extraID = extraID;
	}
}
