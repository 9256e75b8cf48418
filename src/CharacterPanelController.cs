/*
 * Shows a scrollable set of character entries with an unlocked count, sliding in from below and
 * back out. Start builds one entry per character in characterBallList and counts the unlocked
 * ones; UpdateCharacterContent later refreshes those entries and marks the main character. Awake
 * parks the panel 1000 units below the on-screen position that ShowCharacterPanel returns it to.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using I2.Loc;

public class CharacterPanelController : MonoBehaviour {

	float originalDetailMenuPosY;

	#region Character Contents

	public Transform characterContentTransform;
	public CharacterBallInfo[] characterBallList;
	public CharacterContentController characterContentPrefab;
	public Text progressText;
	int numberOfUnlocked;
	#endregion

	void Awake() {
		// The on-screen Y is recorded before the panel is moved off, so ShowCharacterPanel has a
		// target.
		originalDetailMenuPosY = this.GetComponent<RectTransform> ().anchoredPosition.y;

		Vector2 originalMenuPos = this.GetComponent<RectTransform> ().anchoredPosition;

		originalMenuPos.y = originalDetailMenuPosY - 1000;
		this.GetComponent<RectTransform> ().anchoredPosition = originalMenuPos;
	}

	void Start () {
		GenerateCharacters ();
		UpdateProgress ();
	}

	void UpdateProgress() {
		// Example: 4 unlocked of 12 characters shows "4/12"; numberOfUnlocked is set by
		// GenerateCharacters.
		progressText.text = string.Format ("{0}/{1}", numberOfUnlocked, characterBallList.Length);
	}

	public void OnPressBackButton() {
		SoundManager.PlayCancelSFX ();

		GameManager.instance.canvasMgrInstance.HideCharacterPanel ();
	}

	public void ShowCharacterPanel() {
		this.GetComponent<RectTransform> ().DOAnchorPosY (originalDetailMenuPosY, 0.25f).SetEase (Ease.OutBack).SetDelay (0.15f);
	}
		
	public void HideMenuWithDelay (float delay) {
		Vector2 originalMenuPos = this.GetComponent<RectTransform> ().anchoredPosition;
		// The drop is measured from the current position, and the panel is deactivated when it
		// ends.
		this.GetComponent<RectTransform> ().DOAnchorPosY (originalMenuPos.y - 1000, 0.2f).SetDelay (delay).SetEase (Ease.InBack).OnComplete(delegate {
			this.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Needs the entries built in Start; only their display changes, not the unlocked count.
	/// </summary>
	public void UpdateCharacterContent() {
		characterPreference = CharacterManager.GetMainCharacterID ();

		for (int i = 0; i < characterContentList.Count; i++) {
			CharacterBallInfo characterBallInfo = CharacterManager.GetCharacterBallInfo (characterContentList [i].characterID);
			characterContentList [i].UpdateContentWithCharacterInfo (characterBallInfo, characterContentList[i].characterID == characterPreference);					
		}
	}

	List<CharacterContentController> characterContentList;
	List<CharacterBallInfo> characterBallInfoList;
	Character.ID characterPreference;

	void GenerateCharacters() {		
		characterBallInfoList = CharacterManager.GetCharacterListForCharacterID (characterBallList);				
		characterContentList = new List<CharacterContentController> ();
		numberOfUnlocked = 0;

		for (int i = 0; i < characterBallInfoList.Count; i++) {
			CharacterContentController characterContent = Instantiate (characterContentPrefab, characterContentTransform);
			// Info is fetched again by ID so the unlock state and main-character mark come from
			// CharacterManager's current data.
			CharacterBallInfo characterBallInfo = CharacterManager.GetCharacterBallInfo (characterBallInfoList [i].characterID);

			if (characterBallInfo.isUnlocked) {
				numberOfUnlocked++;
			}
				
			characterContent.UpdateContentWithCharacterInfo (characterBallInfo, characterBallInfo.characterID == CharacterManager.GetMainCharacterID());
			characterContent.characterPanelInstance = this;

			characterContentList.Add (characterContent);
		}
	}
}
