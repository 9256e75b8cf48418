/*
 * Always shows the tip. When the player has dropped, it shows the translated tapOnBall hint;
 * otherwise it shows a translated tip picked at random from tipList.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextStepTip : NextStep {

	public string tapOnBall;
	public string[] tipList;
	public Text tipText;

	public override bool ShouldShow ()
	{
		if (GameManager.IsPlayerDropped) {
			tipText.text = I2.Loc.LocalizationManager.GetTranslation (tapOnBall);
		} else {
			tipText.text = I2.Loc.LocalizationManager.GetTranslation(tipList [UnityEngine.Random.Range(0, tipList.Length)]);
		}

		return true;
	}

	protected override void OnChangeLanguage()
	{
		
	}

}
