using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One row of a hat's ability list: the level, the ability, a mark once the hat has reached that
/// level, and for the selling-price abilities a coin amount.
/// </summary>
public class AbilityContentController : MonoBehaviour {

	public Text levelText;
	public Text descriptionText;
	public GameObject completedImage;
	public GameObject coinHolder;
	public Text coinText;

	public void UpdateInfoWith(string level, string abilityDescription, bool isUnlocked) {
		levelText.text = level;
		descriptionText.text = abilityDescription;
		completedImage.SetActive(isUnlocked);
		coinHolder.SetActive(false);
	}

	public void UpdateInfoWithCoin(string level, string abilityDescription, bool isUnlocked, int coinAmount) {
		UpdateInfoWith(level, abilityDescription, isUnlocked);
		coinText.text = coinAmount.ToString();
		coinHolder.SetActive(true);
	}

	/// <summary>
	/// The row an upgrade has just reached: its mark pops in.
	/// </summary>
	public void AnimateProgress() {
		completedImage.SetActive(true);
		completedImage.transform.localScale = Vector3.zero;
		completedImage.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
	}
}
