/*
 * Runs the capsule-opening screen. An entry point resets the UI and pops in a capsule prefab.
 * Update then opens it on the first mouse press, draws a coin, gem or character reward, and saves
 * the opening counters. Coin and gem rewards play a burst animation. A character reward spawns the
 * character chosen when the capsule appeared and reveals it with effects: a new character is
 * unlocked, and one already owned pays coins by tier. The alreadyUnlocked flag gates input between
 * these stages, and the OK button removes the result and resets the page.
 */
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class CapsuleUnlockingController : MonoBehaviour {

	#region Coroutine

	protected CallBackFunction callbackFct;

	#endregion

	#region Save data

	/// <summary>
	/// Running total of capsules opened, loaded in Awake and saved after every open.
	/// </summary>
	ObscuredInt numberOfUnlockedCapsule;
	/// <summary>
	/// Incremented on the first capsule opened per table and saved; it indexes the next entry of
	/// controlledRewardList.
	/// </summary>
	ObscuredInt numberOfSpecialTablePlayed;

	#endregion

	public GameObject confettiEffects;
	public Transform[] shineList;
	[Space(10)]
	public int[] coinRewardList;
	public int[] gemRewardList;
	public float coinProbability;
	public float gemProbability;
	public float characterProbability;

	/// <summary>
	/// Scripted reward types for the first capsule of each table, used in order until the saved
	/// table count reaches the array's length.
	/// </summary>
	public MyReward.Type[] controlledRewardList;
	public int startIndexOfRandomisation;

	[Space(10)]
	public CoinBurstAnimController coinBurstAnim;
	public GemBurstAnimController gemBurstAnim;

	MyReward.Type manualReward;

	public Transform characterSlotTransform;
	public Text nameText;
	public Transform capsuleSlotTransform;
	public GameObject newText;
	public Text rarityText;
	public GameObject FX;
	public Button OKButton;

	public GameObject[] capsulePrefabList;
	GameObject resultObject;
	GameObject capsuleObject;

	public AudioClip hatchRevealSFX;

	bool finishAnimating;

	List<GameObject> characterListToUnlock;
	GameObject characterToUnlock;
	int currentUnlock;
	/// <summary>
	/// True while the capsule must not react to input: during its pop-in and after it has been
	/// opened.
	/// </summary>
	bool alreadyUnlocked;
	
	/// <summary>
	/// Capsules opened by this instance; zero means the next open is the first of the table and may
	/// take a scripted reward.
	/// </summary>
	int numberOfUnlockThisTable;
	/// <summary>
	/// Last drawn reward type, read by GetNextRewardType so later draws pick one of the other two
	/// types.
	/// </summary>
	MyReward.Type previousRewardType;

	void Awake() {
		numberOfUnlockedCapsule = ObscuredPrefs.GetInt(CONSTANTS.NUMBER_OF_UNLOCKED_CAPSULE);
		numberOfSpecialTablePlayed = ObscuredPrefs.GetInt(CONSTANTS.NUMBER_OF_SPECIAL_TABLE_PLAYED);
	}

	void PlayHatchSFX() {
		SoundManager.PlaySFXInArray (hatchRevealSFX, transform.position);
	}

	/// <summary>
	/// ShowCapsule is invoked by name with no arguments after 0.5 s, so it shows a common capsule.
	/// </summary>
	public void ShowCapsuleWithCallback(List<GameObject> characterObj, CallBackFunction myCallbackFct) {
		ResetAll ();
		this.characterListToUnlock = characterObj;
		this.callbackFct = myCallbackFct;
		Invoke ("ShowCapsule", 0.5f); 
	}		

	/// <summary>
	/// Shows the requested capsule at once, unlike ShowCapsuleWithCallback, which waits half a
	/// second and always uses the common type.
	/// </summary>
	public void UnlockCapsule(Capsule.Type capsuleType) {
		ResetAll ();
		ShowCapsule (capsuleType);		
	}

	/// <summary>
	/// Shows a coin burst and brings the OK button in after 1.5 s; the capsule, if still present,
	/// shrinks away at 1.3 s, before the button appears.
	/// </summary>
	public void AnimateCoinBurstAmountWithScaleDown(int amount, bool shouldScaleDown, float delay, bool shouldAddCoin) {
		coinBurstAnim.gameObject.SetActive (true);
		coinBurstAnim.AnimateAmountWithScaleDown (amount, shouldScaleDown, delay, shouldAddCoin);

		// Hiding the button and showing it again at zero scale makes it grow in from nothing, even
		// if it was already visible.
		OKButton.gameObject.SetActive (false);
		OKButton.transform.localScale = Vector3.zero;
		OKButton.gameObject.SetActive (true);
		OKButton.transform.DOScale (Vector3.one, 0.2f).SetDelay (1.5f);

		// A duplicate character's reveal comes here after its capsule was already destroyed.
		if (capsuleObject != null) {
			capsuleObject.transform.DOScale (Vector3.zero, 0.1f).SetDelay (1.3f).OnComplete (delegate {
				Destroy (capsuleObject);
			});
		}
	}

	/// <summary>
	/// Same sequence as the coin version, for gems; within this class it is called only from
	/// DecideOnReward, while the opened capsule still exists.
	/// </summary>
	public void AnimateGemBurstAmountWithScaleDown(int amount, bool shouldScaleDown, float delay, bool shouldAddGem) {
		gemBurstAnim.gameObject.SetActive (true);
		gemBurstAnim.AnimateAmountWithScaleDown (amount, shouldScaleDown, delay, shouldAddGem);

		OKButton.gameObject.SetActive (false);
		OKButton.transform.localScale = Vector3.zero;
		OKButton.gameObject.SetActive (true);
		OKButton.transform.DOScale (Vector3.one, 0.2f).SetDelay (1.5f);

		capsuleObject.transform.DOScale (Vector3.zero, 0.1f).SetDelay (1.3f).OnComplete (delegate {
			Destroy (capsuleObject);
		});
	}

	/// <summary>
	/// Parameterless overload so that Invoke, which calls by name, can reach ShowCapsule.
	/// </summary>
	void ShowCapsule() {
		ShowCapsule (Capsule.Type.COMMON_BLUE);
	}

	void ShowCapsule(Capsule.Type capsuleType) {
		// The character is picked now, before any input, and kept for StartUnlockingCharacter in
		// case the draw later yields a character.
		characterToUnlock = CharacterManager.GetRandomCharacterToUnlock ();

		// Prefabs are indexed by the enum's integer value, so capsulePrefabList must follow
		// Capsule.Type's order.
		capsuleObject = Instantiate (capsulePrefabList[(int)capsuleType]);
		capsuleObject.transform.SetParent (capsuleSlotTransform, false);
		capsuleObject.GetComponent<CapsuleController> ().SetUpForUnlockPage ();
		capsuleObject.transform.localPosition = Vector3.zero;
		capsuleObject.transform.localScale = Vector3.zero;

		// Blocks Update from opening the capsule while it is still scaling in; the tween's
		// completion clears the flag.
		alreadyUnlocked = true;

		capsuleObject.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(delegate {
			capsuleObject.GetComponent<CapsuleController> ().Idle ();	
			alreadyUnlocked = false;
		});

		// Applied to the whole hierarchy so every child renders on the menu layer.
		SetLayerOnAllRecursive(capsuleObject, CONSTANTS.LAYER_MENU_OBJECT);
	}

	/// <summary>
	/// Reveals a given character directly, with no capsule and no reward draw.
	/// </summary>
	public void UnlockPilotWithCallBack(GameObject pilotObj, CallBackFunction myCallback) {		
		this.characterToUnlock = pilotObj;
		this.callbackFct = myCallback;

		StartUnlockingCharacter ();
	}

	/// <summary>
	/// Builds and animates the character reveal from characterToUnlock, which must be set before
	/// this runs.
	/// </summary>
	void StartUnlockingCharacter() {
		
		OKButton.gameObject.SetActive (false);
		OKButton.transform.localScale = Vector3.zero;

		resultObject = Instantiate (characterToUnlock);
		SetLayerOnAllRecursive (resultObject, CONSTANTS.LAYER_MENU_OBJECT);
		// The parent keeps world position, but the next three lines reset local scale, position
		// and rotation, so the result starts at the slot's origin, invisible.
		resultObject.transform.SetParent (characterSlotTransform, true);
		resultObject.transform.localScale = new Vector3 (0, 0, 0);
		resultObject.transform.localPosition = Vector3.zero;
		resultObject.transform.localRotation = Quaternion.Euler (Vector3.zero);

		// Kinematic and without gravity, the body is moved only by the tweens below, not by
		// physics.
		if (resultObject.GetComponent<Rigidbody> () != null) {
			resultObject.GetComponent<Rigidbody> ().isKinematic = true;
			resultObject.GetComponent<Rigidbody> ().useGravity = false;
		}		

		Invoke ("PlayHatchSFX", 0.2f);

		FX.SetActive (true);
		// The rest of the reveal starts when the flash begins fading in at 0.3 s; once it is fully
		// in, the flash fades back out over 0.9 s.
		FX.GetComponent<Image>().DOFade (1.0f, 0.3f).SetDelay (0.3f).OnStart (delegate {
			confettiEffects.SetActive(true);
			confettiEffects.GetComponent<ParticleSystem> ().Play ();
			// UnlockPilotWithCallBack reveals without a capsule.
			if (capsuleObject != null) {
				capsuleObject.transform.DOScale (new Vector3 (1.5f, 1.5f, 1.5f), 0.2f);  
				capsuleObject.transform.DOScale (Vector3.zero, 0.1f).SetDelay (0.3f).OnComplete (delegate {
					Destroy (capsuleObject);
				});
			}

			// Blendable tweens add together, so the endless bob, the spins and the jump combine on
			// one transform.
			resultObject.transform.DOBlendableLocalMoveBy (new Vector3 (0, 0, 0.35f), 1.5f).SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);

			// Two turns in 0.7 s, then one turn every 2 s forever.
			resultObject.transform.DOBlendableRotateBy (new Vector3 (0, 720, 0), 0.7f, RotateMode.LocalAxisAdd).OnComplete( delegate{
				resultObject.transform.DOBlendableRotateBy (new Vector3 (0, 360, 0), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);	
			});
			resultObject.transform.DOLocalJump (new Vector3(resultObject.transform.localPosition.x, 0.0f, resultObject.transform.localPosition.z) , 1.75f, 1, 0.7f);

			// Name, rarity and rewards appear only after the character finishes scaling in.
			resultObject.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.1f).SetEase(Ease.OutBack).OnComplete(delegate {
				// Info is fetched by ID, so isUnlocked reflects the saved state before this reveal
				// unlocks anything.
				CharacterBallInfo characterInfo = CharacterManager.GetCharacterBallInfo(resultObject.GetComponent<CharacterBallInfo>().characterID);

				nameText.text = LocalizationManager.GetTranslation(characterInfo.characterName);
				rarityText.gameObject.SetActive(true);
				rarityText.text = characterInfo.rarityDescription;
				rarityText.color = characterInfo.rarityColor;
				nameText.gameObject.SetActive(true);

				if(!characterInfo.isUnlocked) {
					newText.gameObject.SetActive(true);
					
					newText.GetComponent<RectTransform>().DOKill();
					newText.GetComponent<RectTransform>().localScale = Vector3.one;
					newText.GetComponent<RectTransform>().DOScale(Vector3.one * 1.25f, 0.35f).SetLoops(-1, LoopType.Yoyo);

					CharacterManager.UnlockCharacterWithID(characterInfo.characterID);
				}else {	
					// Duplicate payout by tier: 100 by default, 200 for RARE, 300 for EPIC.
					int coinAmountInCapsule = 100;
					if(characterInfo.tier == Tier.Type.RARE) {
						coinAmountInCapsule = 200;
					}else if(characterInfo.tier == Tier.Type.EPIC) {
						coinAmountInCapsule = 300;
					}
					AnimateCoinBurstAmountWithScaleDown(coinAmountInCapsule, true, 1.0f, true);						

					newText.gameObject.SetActive(false);
				}
					
				// Shine tweens run on unscaled time, so they keep moving when Time.timeScale is
				// zero; the two shines spin in opposite directions with different periods.
				shineList[0].DOScale(Vector3.one, 0.3f).SetUpdate(isIndependentUpdate: true).OnComplete(delegate {
					
					shineList[0].DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(isIndependentUpdate: true);
					shineList[0].DOBlendableRotateBy (new Vector3(0, 0, 360), 13.3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear).SetUpdate(isIndependentUpdate: true);

				});

				shineList[1].DOScale(Vector3.one, 0.3f).SetUpdate(isIndependentUpdate: true).OnComplete(delegate {
					
					shineList[1].DOScale(Vector3.one * 1.3f, 1.0f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(isIndependentUpdate: true);
					shineList[1].DOBlendableRotateBy (new Vector3(0, 0, -360), 15.7f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear).SetUpdate(isIndependentUpdate: true);

				});

				OKButton.gameObject.SetActive (true);
				OKButton.transform.DOScale (Vector3.one, 0.2f).SetDelay (1.5f);
			});
		}).OnComplete (delegate {
			FX.GetComponent<Image>().DOFade (0.0f, 0.9f);				
		});
	}

	/// <summary>
	/// Returns the page to its hidden state; called by every entry point and when OK is pressed.
	/// </summary>
	void ResetAll() {
		alreadyUnlocked = false;
		FX.SetActive (false);
		nameText.gameObject.SetActive (false);
		rarityText.gameObject.SetActive (false);
		newText.SetActive (false);
		coinBurstAnim.transform.localScale = Vector3.zero;
		gemBurstAnim.transform.localScale = Vector3.zero;
		OKButton.gameObject.SetActive (false);
		OKButton.transform.localScale = Vector3.zero;
		confettiEffects.SetActive (false);
		// Looping shine tweens are killed first; otherwise they would keep rescaling the shines
		// after these are zeroed.
		shineList [0].DOKill ();
		shineList [1].DOKill ();
		shineList [0].localScale = Vector3.zero;
		shineList [1].localScale = Vector3.zero;
	}

	public void OnPressedOkButton() {
		SoundManager.PlayTapSFX ();

		if (resultObject != null) {
			// Tweens are killed before Destroy so the looping animations stop driving the removed
			// transform.
			resultObject.transform.DOKill ();
			Destroy(resultObject);
		}

		ResetAll ();
		GameManager.HideUnlockCapsulePage ();
	}

	public delegate void CallBackFunction();

	#region Unify All Child's Layers

	/// <summary>
	/// Walks the transform tree depth first, because setting a GameObject's layer does not change
	/// its children.
	/// </summary>
	static void SetLayerOnAllRecursive( GameObject obj, int layer) {
		obj.layer = layer;

		foreach(Transform child in obj.transform) {
			SetLayerOnAllRecursive( child.gameObject, layer );
		}
	}

	#endregion

	/// <summary>
	/// Picks the next reward type. The first capsule of a table takes the scripted entry while any
	/// remain; otherwise a weighted draw repeats until one passes.
	/// </summary>
	MyReward.Type GetNextRewardType() {
		if (numberOfSpecialTablePlayed < controlledRewardList.Length && numberOfUnlockThisTable == 0) {
			return controlledRewardList [numberOfSpecialTablePlayed];
		}
		else {
			while (true) {
				// 40% coin, 30% gem, 30% character
				float rand = UnityEngine.Random.Range (0.0f, 10.0f);

				// Example: with coinProbability 1 and the other two at 0.5, one pass yields coin
				// 0.4, gem 0.15 and character 0.15, so coin wins about 57% of the time.
				if (numberOfUnlockThisTable == 0) {					
					if (rand < 4) { // coin					
						if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.coinProbability) {
							return MyReward.Type.Coin;								
						}						
					} else if (rand < 7) { // gem					
						if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.gemProbability) {
							return MyReward.Type.Gem;								
						}						
					} else { // character						
						if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.characterProbability) {
							return MyReward.Type.Character;								
						}						
					}
				} else if (numberOfUnlockThisTable > 0) {
					if (previousRewardType == MyReward.Type.Coin) {
						if (rand < 5) {
							if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.gemProbability) {
								return MyReward.Type.Gem;								
							}
						} else {
							if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.characterProbability) {
								return MyReward.Type.Character;								
							}
						}
					} else if (previousRewardType == MyReward.Type.Gem) {
						if (rand < 5) {
							if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.coinProbability) {
								return MyReward.Type.Coin;								
							}				
						} else {
							if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.characterProbability) {
								return MyReward.Type.Character;								
							}				
						}	
					} else if (previousRewardType == MyReward.Type.Character) {
						if (rand < 5) {
							if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.coinProbability) {
								return MyReward.Type.Coin;								
							}				
						} else {
							if (UnityEngine.Random.Range (0.0f, 1.0f) <= this.gemProbability) {
								return MyReward.Type.Gem;								
							}	
						}	
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws a reward and starts its presentation; the character reveal is started 1 s later
	/// through Invoke.
	/// </summary>
	void DecideOnReward () {
		manualReward = GetNextRewardType ();
		previousRewardType = manualReward;
		if (manualReward == MyReward.Type.Coin) {
			// With ints, Random.Range excludes the upper bound, so any index can be picked; each
			// reward list must hold at least one entry.
			AnimateCoinBurstAmountWithScaleDown (coinRewardList [UnityEngine.Random.Range (0, coinRewardList.Length)], false, 1.0f, true);
		} else if (manualReward == MyReward.Type.Gem) {
			AnimateGemBurstAmountWithScaleDown (gemRewardList [UnityEngine.Random.Range (0, gemRewardList.Length)], false, 1.0f, true);
		} else {
			Invoke ("StartUnlockingCharacter", 1.0f);					
		}					
	}

	void Update () {
		// GetMouseButton stays true while the button is held, so alreadyUnlocked is what limits
		// this to one open per capsule.
		if (Input.GetMouseButton (0) && capsuleObject != null && !alreadyUnlocked) {
			alreadyUnlocked = true;
			capsuleObject.GetComponent<CapsuleController> ().Open ();

			// Runs before the counters change, so the draw sees them as they were. Example: a
			// saved table count of 0 gives controlledRewardList[0], then 1 is saved.
			DecideOnReward ();

			// update number of capsule unlocked
			numberOfUnlockedCapsule++;
			ObscuredPrefs.SetInt (CONSTANTS.NUMBER_OF_UNLOCKED_CAPSULE, numberOfUnlockedCapsule);

			// update counter and index in manual rewarding mechanism
			if (numberOfUnlockThisTable == 0) {
				numberOfSpecialTablePlayed++;
				ObscuredPrefs.SetInt (CONSTANTS.NUMBER_OF_SPECIAL_TABLE_PLAYED, numberOfSpecialTablePlayed);
			}

			numberOfUnlockThisTable++;
		}
	}
}
