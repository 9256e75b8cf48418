using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// The popup shown when a store purchase or restore fails, with the store's reason.
/// </summary>
public class PurchaseFailController : MonoBehaviour {

	public Text titleText;
	public Text descriptionText;

	/// <summary>
	/// A cancelled purchase gets its own title. The reason is translated where it is a term (the
	/// store's sentences), else shown as given (failure names such as "ProductUnavailable").
	/// </summary>
	public void UpdateTitleAndDescription(string reason) {
		titleText.text = LocalizationManager.GetTranslation(reason == "UserCancelled" ? "Purchase Cancelled" : "Purchase Failed");
		descriptionText.text = LocalizationManager.GetTranslation(reason) ?? reason;
	}

	public void OnPressOKButton() {
		SoundManager.PlayTapSFX();
		gameObject.SetActive(false);
	}
}
