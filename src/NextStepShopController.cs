/*
 * Shows a shop-floor prompt with one of three action panels, picked by the floor's current shop
 * state, and counts down the remaining selling time itself. ShouldShow has to run first. It
 * fetches the floor, hides the step when the shop is closed, loads the three translated templates
 * and then calls UpdateActionItem. Update depends on the fields that ShouldShow sets. When the
 * countdown reaches zero, this controller itself moves the floor to waiting-for-collection and
 * redraws the panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextStepShopController : NextStep {

	public Text descriptionText;
	/// <summary>
	/// Indexed by state: 0 is ready to open, 1 is selling and 2 is waiting for collection, so the
	/// array needs at least three entries.
	/// </summary>
	public GameObject[] actionObject;

	[Header ("Quota required")]
	public Text quotaRequirementText;
	public Image quotaProgressImage;
	[Header ("Sales In Progress")]
	public Text salesTimerText;
	/// <summary>
	/// Seconds copied from the floor when the selling state is entered, then reduced locally every
	/// frame while shouldCountdown is set.
	/// </summary>
	float timeRemaining;
	bool shouldCountdown;
	[Header ("Ready To Collect")]
	public Text readyToCollectText;
	[Header ("Ready To Open")]
	public Text readyToOpenText;
	private FloorController shopFloorInstance;
	private string readyForBusinessDescription,
	collectSalesInDescription,
	readyToCollectSalesDescription;

	public override bool ShouldShow () {

		// The floor is fetched again on every call, so later calls can point this step at a
		// different floor.
		shopFloorInstance = GameManager.instance.shopTowerInstance.GetShopFloorForNextStep();

		if (shopFloorInstance.currentShopState == Shop.ShopState.ShopClosed) {
			return false;
		}

		readyForBusinessDescription = I2.Loc.LocalizationManager.GetTranslation("{floor} is ready for business!");
		collectSalesInDescription = I2.Loc.LocalizationManager.GetTranslation("Collect {floor} sales in: {time}");
		readyToCollectSalesDescription = I2.Loc.LocalizationManager.GetTranslation("Ready to collect {floor} sales!");

		UpdateActionItem ();

		return true;
	}

	#region UI Callback
	public void OnPressShopButton() {
		SoundManager.PlayTapSFX ();
		// Setting this before the restart animation makes the next start open in shop mode.
		GameSingleton.ShouldRestartTheGameInShopMode = true;
		GameManager.instance.canvasMgrInstance.resultMenuInstance.AnimateMenuOutForRestart(true);
	}
	#endregion

	private void UpdateActionItem() {

		// Any state other than these three leaves the panels and shouldCountdown as they were.
		switch (shopFloorInstance.currentShopState) {

		case Shop.ShopState.ShopIsReadyToOpen:

			actionObject[0].SetActive(true);
			actionObject[1].SetActive(false);
			actionObject[2].SetActive(false);
			shouldCountdown = false;

			readyToOpenText.text = string.Format (readyForBusinessDescription, shopFloorInstance.floorName);

			break;

		case Shop.ShopState.ShopIsOpenAndSelling:

			actionObject[0].SetActive(false);
			actionObject[1].SetActive(true);
			actionObject[2].SetActive(false);

			// For example, if this returns 90, the timer starts near 90 and reaches zero after
			// about 90 seconds of frames.
			timeRemaining = shopFloorInstance.GetShopTimeRemaining();
			shouldCountdown = true;

			break;

		case Shop.ShopState.ShopIsWaitingForCollection:

			actionObject[0].SetActive(false);
			actionObject[1].SetActive(false);
			actionObject[2].SetActive(true);
			shouldCountdown = false;

			readyToCollectText.text = string.Format(readyToCollectSalesDescription, shopFloorInstance.floorName);

			break;
		}

	}

	protected override void OnChangeLanguage()
	{

	}

	void Update() {

		if (shouldCountdown) {

			timeRemaining -= Time.deltaTime;
			salesTimerText.text = string.Format(collectSalesInDescription, shopFloorInstance.floorName, GameSingleton.ConvertFloatToTime (timeRemaining));

			// At zero or below, the countdown stops, the floor's state is written here, and the
			// panel switches to index 2.
			if (timeRemaining <= 0) {
				shouldCountdown = false;
				shopFloorInstance.currentShopState = Shop.ShopState.ShopIsWaitingForCollection;
				UpdateActionItem ();
			}

		}
	}

}
