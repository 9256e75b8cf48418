/*
 * Fills one benefit row with a floor name and a description, showing the completed mark only when
 * the benefit is upgraded.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExteriorBenefitContentController : MonoBehaviour {

	public Image completedImage;
	public Text levelText;
	public Text descriptionText;

	public void UpdateInfoWith(string floorName, string benefitDescription,bool isUpgraded){
		levelText.text = floorName;
		descriptionText.text = benefitDescription;

		completedImage.gameObject.SetActive(isUpgraded);
	}
}
