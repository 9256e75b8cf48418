/// <summary>
/// An event reward that unlocks a hat (rewardType Costume).
/// </summary>
public class RewardHat : MyReward {
	public CostumeInfo costumeInfoToReward;
}
