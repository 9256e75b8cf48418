using UnityEngine;
using I2.Loc;

/// <summary>
/// One panel of the game-over next steps. ShouldShow also fills the panel's texts, and is asked
/// while the panel may still be inactive.
/// </summary>
public abstract class NextStep : MonoBehaviour {

	public abstract bool ShouldShow();

	protected abstract void OnChangeLanguage();

	void OnEnable() {
		LocalizationManager.OnLocalizeEvent += OnChangeLanguage;
	}

	void OnDisable() {
		LocalizationManager.OnLocalizeEvent -= OnChangeLanguage;
	}
}
