/*
 * Tracks which of five tutorials the player has finished and derives one tutorialState from them.
 * Awake loads the flags from PlayerPrefsX keys. UpdateTutorialState walks the flags in a fixed
 * order and picks the first unfinished step, with a special state when the first two are done but
 * no costume is unlocked. Each Completed method sends an analytics event tagged with the
 * games-played count, sets its flag, saves it and recomputes the state. Finishing the objective
 * step also switches the game to play state and shows the first mission.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class FirstTimeFlowManager : MonoBehaviour {

	public bool hasCompletedGameplayMechanicTutorial = false;
	public bool hasCompletedGameplayObjectiveTutorial = false;
	public bool hasCompletedSellingHatsTutorial = false;
	public bool hasCompletedUpgradeHatsTutorial = false;
	public bool hasCompletedMetaFlowTutorial = false;

	/// <summary>
	/// Defaults to Completed, but Awake replaces it unless skipTutorial forces every flag true.
	/// </summary>
	public Tutorial.State tutorialState = Tutorial.State.Completed;
	/// <summary>
	/// Nothing else in this class sets this, so Awake takes the skip branch only when it starts
	/// true.
	/// </summary>
	bool skipTutorial = false;

	public ShopTowerManager shopTowerInstance;


	void Awake () {
		hasCompletedGameplayMechanicTutorial = PlayerPrefsX.GetBool("TapToStopBall",false);
		hasCompletedGameplayObjectiveTutorial =  PlayerPrefsX.GetBool("GameplayObjective",false);
		hasCompletedSellingHatsTutorial =  PlayerPrefsX.GetBool("HasCompletedOpenStore",false);
		hasCompletedUpgradeHatsTutorial =  PlayerPrefsX.GetBool("HasCompletedFoundAHat",false);
		hasCompletedMetaFlowTutorial = PlayerPrefsX.GetBool("HasCompletedMetaFlowTutorial",false);

		// A request to show the tutorial overrides the saved flag and replays only the first step.
		if(GameSingleton.ShouldShowTutorial){
			hasCompletedGameplayMechanicTutorial = false;
		}

		if(skipTutorial){
			hasCompletedGameplayMechanicTutorial = true;
			hasCompletedGameplayObjectiveTutorial = true;
			hasCompletedSellingHatsTutorial = true;
			hasCompletedUpgradeHatsTutorial = true;
			hasCompletedMetaFlowTutorial = true;

			tutorialState = Tutorial.State.Completed;
		}else{
			UpdateTutorialState();
		}
	}

	void UpdateTutorialState(){
		if(!hasCompletedGameplayMechanicTutorial){
			tutorialState = Tutorial.State.GameplayMechanic;
		}else if(!hasCompletedGameplayObjectiveTutorial){
			tutorialState = Tutorial.State.GameplayObjective;
		}else if(hasCompletedGameplayMechanicTutorial  && hasCompletedGameplayMechanicTutorial && CostumeManager.NumberOfUnlockedCostume == 0){
			tutorialState = Tutorial.State.HaveNotFoundAHat;
		}else if(!hasCompletedSellingHatsTutorial){
			tutorialState = Tutorial.State.SellHatsTutorial;
		}else if(!hasCompletedUpgradeHatsTutorial){
			tutorialState = Tutorial.State.UpgradeHatsTutorial;
		}else if(!hasCompletedMetaFlowTutorial){
			tutorialState = Tutorial.State.MetaFlowTutorial;
		}else{
			tutorialState = Tutorial.State.Completed;
		}
	}

	public void CompletedGameplayMechanicTutorial(){

		string eventName = "TutorialProgress";
		// The numeric prefix in the key marks the step's position, and the value is the number of
		// games played when the step was finished.
		Analytics.CustomEvent(eventName, new Dictionary<string, object>
			{
				{ "1_GameplayMechanics", GameSingleton.NumberOfGames},
			}
		);


		hasCompletedGameplayMechanicTutorial = true;
		// Clearing the request stops Awake from resetting this step on the next load.
		GameSingleton.ShouldShowTutorial = false;
		UpdateTutorialState();
		PlayerPrefsX.SetBool("TapToStopBall",true);
	}


	public void CompletedGameplayObjectiveTutorial(){
		string eventName = "TutorialProgress";
		Analytics.CustomEvent(eventName, new Dictionary<string, object>
			{
				{ "2_GameplayObjective", GameSingleton.NumberOfGames},
			}
		);

		hasCompletedGameplayObjectiveTutorial = true;
		UpdateTutorialState();
		PlayerPrefsX.SetBool("GameplayObjective",true);
		GameManager.ChangeState(GameManager.GameState.PlayState);
		GameManager.ShowFirstMission();
	}


	public void CompletedUpgradingHatsTutorial(){
		string eventName = "TutorialProgress";
		Analytics.CustomEvent(eventName, new Dictionary<string, object>
			{
				{ "4_UpgradingHats", GameSingleton.NumberOfGames},
			}
		);

		hasCompletedUpgradeHatsTutorial = true;
		// This step is saved under HasCompletedFoundAHat, while the selling step uses
		// HasCompletedOpenStore, so the key names do not match the method names.
		PlayerPrefsX.SetBool("HasCompletedFoundAHat",true);
		UpdateTutorialState();
	}


	public void CompletedSellingHatsTutorial(){
		string eventName = "TutorialProgress";
		Analytics.CustomEvent(eventName, new Dictionary<string, object>
			{
				{ "3_SellingHats", GameSingleton.NumberOfGames},
			}
		);

		hasCompletedSellingHatsTutorial = true;
		PlayerPrefsX.SetBool("HasCompletedOpenStore",true);
		UpdateTutorialState();
	}

	public void CompletedMetaFlowTutorial(){
		string eventName = "TutorialProgress";
		Analytics.CustomEvent(eventName, new Dictionary<string, object>
			{
				{ "5_MetaFlow", GameSingleton.NumberOfGames},
			}
		);

		hasCompletedMetaFlowTutorial = true;
		PlayerPrefsX.SetBool("HasCompletedMetaFlowTutorial",true);
		UpdateTutorialState();
	}
	 

}
