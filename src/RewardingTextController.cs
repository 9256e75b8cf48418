/*
 * Fills a reward popup with a message and a bonus shown as a plus sign followed by the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardingTextController : MonoBehaviour {

	public Text messageText;

	public Text extraScoreText;

	public void SetMessageWithExtraScore(string message, int extraScore)
	{
		messageText.text = message;

		extraScoreText.text = "+" + extraScore.ToString();

	}

}
