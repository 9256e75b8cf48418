/// <summary>
/// An event reward that unlocks a character (rewardType Character).
/// </summary>
public class RewardCharacter : MyReward {
	public CharacterBallInfo characterInfoToReward;
}
