using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
/**
 * This controller manages every single mechanics related to the player
 * These Mechanics are :
 * - Input touch control
 * - Aiming
 * - Shooting
 * - Showing and hiding the trail
 * - Updating character and costumes
 * 
 * Refer for whole game states to GameManager.cs
 * Refer for costume to CostumeInfo.cs
 * Refer for character to CharacterBallController.cs
 */
public class PlayerController : MonoBehaviour {
	private Rigidbody rb;
	public Transform aimBallTransform; 
	public float aimRadius; 
	private Collider myCollider;
	public AudioClip respawnSFX; 
	public GameObject changeRoomPrefab; 
	private CharacterBallController characterBallInstance; 
	public Vector3 exteriorShopRotationMode;
	public Vector3 mainMenuRotationMode;
	private CostumeInfo costumeInstance; 
	public ParticleSystem[] particleFX; 
	public TrailController trailInstance;
	public float comboTimer = 7f;
	private float currentComboTimer; 
	/// <summary>
	/// A drag must pass this fraction of full power before it aims, squishes the ball or shoots;
	/// anything at or under it is treated as a cancelled shot.
	/// </summary>
	private float minPowerPercentage = 0.2f; 
	/// <summary>
	/// Scales screen pixels to world drag length, so a 250 pixel drag gives a direction of length
	/// 0.25, which is already full power.
	/// </summary>
	private float horizontalControlSmoothness = 0.001f;
	private float maxPower = 50f;
	/// <summary>
	/// Drag length that counts as full power; longer drags are clamped to it.
	/// </summary>
	private float powerControlSensitivity = 0.25f; 
	private int raycastDistance = 20; 
	public ParticleSystem smokePuffParticle;
	private Vector3 lastShotPosition; 
	public ParticleSystem confettiFX;
	public ParticleSystem gameplayConfettiFX;
	public GameObject coinMagnet;
	public Image startJoystickImage;
	public WorldCanvasManager worldCanvasInstance;
	public bool isJoystickStarted { get; set; } 
	private Vector3 startJoystick; 
	private Vector3 direction;
	private float currentPowerPercentage; 
	private float powerMultiplication;
	public bool isShooting;
	private bool disableInput; 
	private RaycastHit hit; 
	private Vector3 cueBallHitPosition; 
	private float scale; 
	private float ballAngle; 
	private Quaternion rotate90; 
	private int layerMaskTargetBall;
 	private int layerMaskIgnoreCoin;
 	private Transform changeRoomTransform; 

	private void Awake () {
		//Layer
		layerMaskTargetBall = 1 << CONSTANTS.LAYER_TARGET_BALL;
		// Every layer except 13, so the aim sphere cast passes through coins.
		layerMaskIgnoreCoin = ~(1 << 13);

		rotate90 = Quaternion.AngleAxis (-90, Vector3.up);
		rb = GetComponent<Rigidbody> ();
		myCollider = GetComponent<Collider> (); 
		// Impulse for a full-length drag, so that the drag vector times this gives maxPower: 50 /
		// 0.25 = 200, and 0.25 * 200 = 50. It is computed again when the extra shot power is added
		// to maxPower at game start.
		powerMultiplication = maxPower / powerControlSensitivity; 
		// Both models must exist before the next lines use characterBallInstance; without
		// animation they are created at once instead of after a tween.
		UpdateCharacterWithAnim (false);
		UpdateCostumeWithAnim (false); 
		disableInput = false; 
		characterBallInstance.IdleBlinkingFace (); 
	}

	/**
	 * Only called on the shop
	 */
	public void DisableInput () {
		ResetAim (); 
		startJoystickImage.DOKill ();
		startJoystickImage.DOFade (0, 0.1f); 
		disableInput = true; 
	}

	public void EnableInput () {
		disableInput = false; 
	}

	public void PlayGameplayConfetti () {
		gameplayConfettiFX.Play (); 
	}


	public void ActivateCoinMagnet (float radius) {
		coinMagnet.SetActive (true); 
	}

	/**
	 * Check for blue mark/ball hit detection
	 */
	private void ProjectCollision () {
		//instantiate ball trajectory
		if (currentPowerPercentage >= minPowerPercentage) {
			// Casts backward along the drag, because the ball is launched opposite to the finger's
			// movement.
			if (Physics.SphereCast (transform.position, aimRadius, -direction, out hit, raycastDistance, layerMaskIgnoreCoin)) {
				int layerCheck = hit.collider.gameObject.layer;
				// Only layers 9 and 20 get an aim ball; any other hit hides it.
				if (layerCheck == CONSTANTS.LAYER_TARGET_BALL || layerCheck == CONSTANTS.LAYER_CAPSULE_BALL) {
					// Puts the preview half a unit out along the surface normal and on the floor
					// plane (y = 0), roughly where the ball would sit on contact.
					cueBallHitPosition = hit.point + .5f * hit.normal;
					cueBallHitPosition.y = 0;
					scale = (transform.position - hit.point).magnitude;
					ballAngle = Vector3.Angle(-1 * transform.up, rotate90 * hit.normal);
					aimBallTransform.position = cueBallHitPosition;
					Quaternion rot = Quaternion.LookRotation (hit.collider.transform.position - cueBallHitPosition);
					// Zeroing a raw quaternion component does not give a pure yaw rotation, since
					// the quaternion is no longer normalized.
					rot.x = 0;
					aimBallTransform.rotation = rot;
					cueBallHitPosition.y = 0;
				}
				else {
					//player is dragging far away
					aimBallTransform.position = new Vector3 (0, 0, -1000f);
				}
			} else {
				//player is dragging far away
				aimBallTransform.position = new Vector3 (0, 0, -1000f);
			}
		} else {
			//hide the aim ball while power is too small
			aimBallTransform.position = new Vector3 (0, 0, -1000f);
		}
	}


	/**
	 * Called when player want to respawn to it. (Respawn is a popular mechanics in this genre of game)
	 * Ball will be put to exact position, with some waiting timer when it spawns.
	 *
	 * @param pos - location to put the ball in the spot table
	 */
	public void RespawnToSpecialTablePosition(Vector3 pos) {
		rb.velocity = Vector3.zero;
		// Kinematic keeps physics from moving the ball during the scale-in; input is enabled only
		// once the tween completes.
		rb.isKinematic = true;
		transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		transform.position = pos;
		transform.localScale = Vector3.zero;
		trailInstance.gameObject.SetActive (false); 
		// The 0.1 second delay means the sound and smoke in OnStart play as the ball starts
		// growing, not at the moment of the call.
		transform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutBack).SetDelay (0.1f)
			.OnStart (() => {
				SoundManager.PlaySFXInArray (respawnSFX, transform.position, 1f); 
				smokePuffParticle.Play (); 
			}).OnComplete (() => {
				trailInstance.Clear (); 
				trailInstance.gameObject.SetActive (true); 
				EnableInput ();
			}); 
	}

	/**
	 * Similar with above, but without any waiting timer, directly respawn (used in most case)
	 */
	public void RespawnToPosition (Vector3 pos) {
		rb.velocity = Vector3.zero; 
		SoundManager.PlaySFXInArray (respawnSFX, transform.position, 1f); 
		smokePuffParticle.Play (); 
		rb.isKinematic = true;
		transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		transform.position = pos;
		transform.localScale = Vector3.zero;
		trailInstance.gameObject.SetActive (false); 

		transform.DOScale (Vector3.one, 0.2f)
			.SetEase (Ease.OutBack).OnComplete (() => {
				trailInstance.Clear (); 
				trailInstance.gameObject.SetActive (true); 
			});
	}


	/**
	 * Set custom rotation in editor, rotate to custom rotation
	 * THis is used in character global shop to rotate preview
	 */
	public void PlayerInExteriorShopMode () {
		// Kills running tweens first so an earlier rotation cannot fight this one.
		transform.DOKill (); 
		transform.DORotate (exteriorShopRotationMode, 0.2f); 
	}

	/**
	 * Set to default rotation
	 */
	public void PlayerInReadyToPlayMode () {
		transform.DOKill ();  
		transform.DORotate (mainMenuRotationMode, 0.2f);  
		/**
		 * Change room is removed here. 
		*/
		if(changeRoomTransform != null){
			// The change room is created lazily by UpdateCharacterWithAnim; destroying it here
			// makes the next animated swap build a new one.
			Destroy(changeRoomTransform.gameObject); 
		}
	}

	/**
	 * Stop the ball after a short delay
	 */
	public void MakePlayerStatic () {
		// Invoked by name, so CancelInvoke in Update or FingerOnScreen can drop it before it runs.
		Invoke ("Static", 0.5f); 
	}

	private void Static () {
		rb.isKinematic = true;
		rb.velocity = Vector3.zero;
	}

	/**
	 * Swap character
	 */
	public void UpdateCharacterWithAnim (bool shouldAnim) {
		if (!shouldAnim) {
			if (characterBallInstance != null) {
				Destroy (characterBallInstance.gameObject);
			}
			characterBallInstance = Instantiate (CharacterManager.GetMainCharacter (), transform);
			characterBallInstance.IdleBlinkingFace (); 
		}
		else if(shouldAnim){
			if (changeRoomTransform == null) {
				// Created once and reused; it waits at y = -10 with zero scale until a swap raises
				// it.
				changeRoomTransform = Instantiate (changeRoomPrefab).GetComponent<Transform> (); 
				changeRoomTransform.position = transform.position;
				changeRoomTransform.localScale = Vector3.zero;
				Vector3 tempPos = changeRoomTransform.position; 
				tempPos.y = -10;
				changeRoomTransform.position = tempPos;
			}
			changeRoomTransform.DOKill (); 

			// The character is replaced only after the room has risen to cover the ball; the old
			// model is destroyed inside OnComplete.
			changeRoomTransform.DOMoveY (-0.5f, 0.1f).OnStart (() => {
				changeRoomTransform.DOScale (Vector3.one, 0.6f).SetEase (Ease.OutElastic);
			}).OnComplete (() => {
				if (characterBallInstance != null) {
					Destroy (characterBallInstance.gameObject);
					smokePuffParticle.Play (); 
				}
				characterBallInstance = Instantiate (CharacterManager.GetMainCharacter (), transform);
				characterBallInstance.IdleBlinkingFace (); 

				changeRoomTransform.DOScale (Vector3.zero, 0.3f).SetDelay (0.3f).SetEase (Ease.InBack);
				changeRoomTransform.DOMoveY (-10, 0.2f).SetDelay (0.5f);
			}); 
		}
	}
	/**
	 * Same with character, but now we need to provide costume ability
	 */
	public void UpdateCostumeWithAnim (bool shouldAnim) {
		if (costumeInstance != null) {
			Destroy (costumeInstance.gameObject);
			smokePuffParticle.Play (); 
		}
		// The costume has no animated path: shouldAnim is ignored, and the old costume is
		// destroyed at once.
		costumeInstance = Instantiate (CostumeManager.GetMainCostume (), transform).GetComponent<CostumeInfo> ();
	}

	/**
	 * Stop and hide the ball before respawning. 
	 */
	public void GetReadyToRespawn () {
		rb.isKinematic = true;
		rb.velocity = Vector3.zero;
		transform.localScale = Vector3.zero;
	}

	public void PlayConfetti () {
		confettiFX.Play (); 
	}

	/**
	 * This statement in Update is used to check if player should attack, according with state that currently game undergoing. 
	 */
	void Update () {
		/**
		 * Check for over state
		 */
		if (GameManager.CurrentState == GameManager.GameState.GameOverState || GameManager.CurrentState == GameManager.GameState.InteriorShopState || GameManager.CurrentState == GameManager.GameState.PauseState || GameManager.CurrentState == GameManager.GameState.ExteriorShopState) {
			// No input or ball monitoring runs in these states.
			return; 
		}

		/**
		 * If game has not started, then we need to check if tap is not on shop.
		 */
		if (GameManager.CurrentState == GameManager.GameState.ReadyToPlayState) {
			/* IGNORE TOUCHES ON THE UI */
			if (Input.touchCount > 0) {
				PointerEventData p = new PointerEventData(EventSystem.current);
		        p.position = Input.GetTouch (0).position;
		        List<RaycastResult> raycastResults = new List<RaycastResult> ();
		        EventSystem.current.RaycastAll (p, raycastResults);

		        // A touch over any UI element is not taken as a shot before the game starts, so
		        // shop buttons can be pressed.
		        if (raycastResults.Count > 0) {
		          return;
		        }
			}
			DetectTouch(); 
		}
		else if (GameManager.CurrentState == GameManager.GameState.ContinueSuccessState) {
			if (Input.GetMouseButtonDown (0)) {
				// Detect what's currently clicked in the game, and then place ball there. 
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit groundHit;
				if (Physics.Raycast (ray, out groundHit, 100) && groundHit.collider.GetComponent <GrassController> () != null) {
					lastShotPosition = groundHit.point; 
					lastShotPosition.y = 0; 
					GameManager.PlayerAlreadyRespawn ();
					RespawnToPosition (lastShotPosition); 
				}
			}
		}
		// This also runs after the NotStarted branch has already called DetectTouch, so in that
		// state touches are handled twice per frame.
		DetectTouch(); 
		ProjectCollision (); 

		//prevent ball is jumping
		if (rb.velocity.y > 0) {
			// Clamps upward speed to keep the ball on the table; falling speed is left alone.
			rb.velocity = new Vector3 (rb.velocity.x, 0, rb.velocity.z);
		}

		//if isShooting is active, then we need to monitor the ball, when does the ball stoped . 
		if (isShooting) {
			if (rb.velocity.magnitude <= .5f) {
				/**
				 * if the ball is stopped, we need to put another plan to undergo this state. 
				 * 1. set velocity to zero (to avoid ball go somewhere else while rigidbody is still active. )
				 * 2. cancel monitoring state. 
				 * 3. revert the player face. 
				 * 4. check if is death / not , then continue/run the game
				 */
				rb.velocity = new Vector3 (0, 0, 0); 
				// Drops the pending Shooting invoke so isShooting cannot be set back to true after
				// this.
				CancelInvoke (); 
				isShooting = false;
				characterBallInstance.IdleBlinkingFace(); 
				GameManager.ShootCompleted ();
			}
		}
	}

	/**
	 * Scale the ball back to normal size over 0.1 second. 
	 */
	private void Wobble () {
		transform.DOScale (Vector3.one, 0.1f);
	}

	private void PlayHitSound (float magnitude) {
		// Three hit sounds by impact speed: above 15, above 5, or anything lower.
		if (magnitude > 15) {
			SoundManager.PlaySFXInArray (SoundManager.BallHitSFX1, transform.position, 1.0f); 
		} else if(magnitude > 5){
			SoundManager.PlaySFXInArray (SoundManager.BallHitSFX2, transform.position, 1.0f); 
		} else {
			SoundManager.PlaySFXInArray (SoundManager.BallHitSFX3, transform.position, 1.0f); 
		}
	}

	/**
	 * Play a feedback sound every time player hits a target ball. 
	 */
	void OnCollisionEnter (Collision other) {
		if (other.gameObject.layer == CONSTANTS.LAYER_TARGET_BALL) {
			PlayHitSound (rb.velocity.magnitude); 
		}
	}

	/**
	 * Play some effect while player / ball fall. 
	 */
	public void PlayerDie () {
		Static (); 
		GameManager.instance.cameraInstance.CameraInGameOverMode (); 
		GameOver(); 
	}

	/**
	 * Roll credit / Restart Game
	 * You can update if you want your game have credit page when player restart it. 
	 */
	private void GameOver () {
		GameManager.GameOver (); 
	}

	/**
	 * Start monitoring the shot ball. 
	 */
	private void Shooting () {
		isShooting = true; 
	}

	/**
	 * Reduce life after a shot, except on the special table
	 */
	protected virtual void ExtraActionAfterRelease () {
		// Shots on the special table cost no life.
		if (GameManager.CurrentState != GameManager.GameState.SpecialTableState) {
			GameManager.ReduceLife (); 
		}
	}

	protected virtual void ResetWorldCanvas () {
		worldCanvasInstance.ResetAimImage (); 
		worldCanvasInstance.HideReadyImage (); 
	}

	public void HappyFace () {
		characterBallInstance.HappyFace (); 
	}

	/**
	 * Perform Reset to aim
	 */
	public virtual void ResetAim () {
		/**
		 * Stop the joystick so the ball is not shot
		 */
		isJoystickStarted = false;
		ResetWorldCanvas();

	}
	/**
	 * Run the ability of the current costume
	 */
	public void ExecuteCostumeAbility () {
		costumeInstance.ExecuteAbility (); 
	}

	/**
	 * Check if player has no remaining life left. 
	 */
	protected virtual bool CheckLife () {
		return GameManager.CurrentLife <= 0; 
	}

	/**
	 * Put player to custom position
	 *
	 * @param {Vector3} pos - position
	 */
	public void MovePlayerToPosition (Vector3 pos) {
		transform.position = pos;
		transform.DOKill (); 
		transform.DORotate (mainMenuRotationMode, 0.2f); 
	}

	public void EnhanceVelocityBy (float percentageOfMaxPower) {
		// Only speeds up; a ball already faster is left alone. For example, at 0.5 with maxPower
		// 50 the target speed is 25, so a speed of 10 is scaled by 2.5. A ball at rest has no
		// direction to speed up along, so it is left alone too.
		if (rb.velocity.magnitude > 0 && rb.velocity.magnitude < maxPower * percentageOfMaxPower) {
			rb.velocity = rb.velocity * (maxPower * percentageOfMaxPower / rb.velocity.magnitude);
		}
	}

	public void UpdateAimPreference () {
		aimBallTransform.gameObject.SetActive (GameSingleton.IsAimeOn); 
	}

	/**
	 * Finger On Screen
	 */
	private void FingerOnScreen () {
		// Ignores touches after the ball has dropped, while input is disabled, or when the ball is
		// below the table top at y = -0.35.
		if (GameManager.IsPlayerDropped || disableInput || transform.position.y < -.35f) {
			return; 
		}

		startJoystick = Input.touches [0].position;
		startJoystickImage.DOKill (); 
		startJoystickImage.DOFade (0.3f, 0.1f); 
		startJoystickImage.transform.position = startJoystick;

		if (GameManager.CurrentState != GameManager.GameState.SpecialTableState) {
			GameManager.instance.canvasMgrInstance.ShowLifeCanvasGroup (); 
		}
		GameManager.NormalSpeed ();
		// A new touch stops the pending Shooting invoke, and with it the monitoring of the last
		// shot.
		CancelInvoke ();
		isShooting = false;
		isJoystickStarted = true; 

		//when starting touch, stop all forward porpulsion of ball
		GameManager.instance.cameraInstance.CameraInGameplayMode (); 

		// The ball is held kinematic while aiming and is released in FingerLifted.
		rb.isKinematic = true;
		worldCanvasInstance.UpdateAimImage (); 
		//show the aim ball while the finger is on screen.
		aimBallTransform.localScale = Vector3.one; 
	}

	public void OnApplicationPause (bool paused) {
		if (!paused) {
			// Clearing the joystick first makes FingerLifted skip the shot, so a drag interrupted
			// by a pause is not fired on resume.
			isJoystickStarted = false; 
			FingerLifted (); 
		}
	}

	/**
	 * Finger Lifted
	 */
	private void FingerLifted () {
		startJoystickImage.DOKill (); 
		startJoystickImage.DOFade (0, 0.1f);
		GameManager.instance.canvasMgrInstance.HideLifeCanvasGroupWithDelay (4f); 
		aimBallTransform.localScale = Vector3.zero; 

		// In ContinueSuccess the ball stays kinematic until a respawn spot is chosen.
		if (GameManager.CurrentState != GameManager.GameState.ContinueSuccessState) {
			rb.isKinematic = false;
		} 

		if (GameManager.CurrentLife <= 0) {
			/**
			* player out of life
			* 
			* stop shaking life HUD, without playing gameplay, 
			* player would stand still
			*/
			GameManager.instance.canvasMgrInstance.StopShakeLifeHUD (); 
			return; 
		} 

		if (isJoystickStarted) {
			//make player scale up as it will have a a collider
			transform.localScale = Vector3.one; 
			GameManager.instance.cameraInstance.CameraInViewMode (); 
			// The power must be strictly above the minimum to shoot; a drag exactly at the
			// threshold is cancelled.
			if (currentPowerPercentage > minPowerPercentage) {
				lastShotPosition = transform.position; 
				// The stop check in Update begins half a second after launch, so the ball is not
				// taken as stopped before the impulse moves it.
				Invoke ("Shooting", 0.5f);
				GameManager.ShootingMode (); 
				characterBallInstance.NormalFace (); 
				rb.AddForce (-direction * powerMultiplication, ForceMode.Impulse); 

				ExtraActionAfterRelease (); 

				// -1 keeps a later release without a new drag from shooting again with the old
				// power.
				currentPowerPercentage = -1;
			} else {
				 transform.DORotate (Vector3.zero, 0.2f);  //return to default angle when power is too small
			}
			direction = Vector3.zero;
			ResetWorldCanvas();
		}
		isJoystickStarted = false; 
	}

	/**
	 * Move Player
	 * using same implementation as canvas trackpad, but this sensitivity automatically changed by power sensitivity.
	 */
	private void FingerMoveWithTrackpadDirection () {
		// Face fullness is read before the clamp, so it can go above 1 on long drags.
		float fullness = direction.magnitude / powerControlSensitivity; 
		characterBallInstance.UpdateFaceBasedOnPower (fullness); 

		//caped power to only maximum one power sensitivity
		if (direction.magnitude > powerControlSensitivity) {
			direction = direction.normalized * powerControlSensitivity;
		}

		//only while the joystick is still held
		if (isJoystickStarted) {
			/**
			 * Maximum Control is when power hit maximum.
			 * So the power current percentage will be 1 if direction magnitude is equal with powerControlSensitivty
			*/
			currentPowerPercentage = direction.magnitude / powerControlSensitivity;
			/**
			 * if not minimum, Update local scale //interactive transformation
			 */
			if (currentPowerPercentage > minPowerPercentage) {
				//handle squishy
				Vector3 before = transform.localScale; 
				// Squash and stretch: at full power the target scale is 0.925 on x and y and 1.15
				// on z, and each frame moves halfway toward it.
				transform.localScale = new Vector3 (
					Mathf.Lerp (before.x, 1f - currentPowerPercentage * .075f, 0.5f), 
					Mathf.Lerp (before.y, 1f - currentPowerPercentage * .075f, 0.5f), 
					Mathf.Lerp (before.z, 1f + currentPowerPercentage * .15f, 0.5f)
				); 
			}

			if (worldCanvasInstance != null) {
				worldCanvasInstance.FillAimImage (currentPowerPercentage, minPowerPercentage); 
			}

			//interactive rotation
			if (currentPowerPercentage > minPowerPercentage) {
				Quaternion rotation = Quaternion.LookRotation (-direction);
				transform.rotation = rotation;
			} else {
				// A frame-rate based lerp that turns the ball back to upright while power is below
				// the minimum.
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * 30);
			}
		}
	}

	/**
	 * The touch control uses a single floating joystick.
	 * Example : joystick input always starts where the user starts tapping, there is no fixed joystick. 
	 */
	private void DetectTouch () {
		if (Input.touchCount > 0) {
			Touch t = Input.GetTouch (0);
			//when user lifted, and shooting just once
			if (t.phase == TouchPhase.Ended) {
				// A release with no lives left still runs FingerLifted, so the life HUD stops
				// shaking.
				if (isJoystickStarted || GameManager.CurrentLife == 0) {
					FingerLifted ();
					return; 
				}
			}

			if (GameManager.CurrentState == GameManager.GameState.ReadyToPlayState) {
				/**
				 * Start the game on the first touch. 
				 */
				GameManager.StartGame (); 
				UpdateAimPreference (); 
				// Adds to the field each time this branch runs, so the bonus stacks if the game is
				// started again from this state. The bonus is a fraction: 0.2 is 20% more power.
				maxPower += maxPower * GameManager.ExtraMaxShotPower; 
				powerMultiplication = maxPower / powerControlSensitivity; 
			}

			/**
			 * if player has no life left, shake the life HUD
			 */
			if (GameManager.CurrentLife <= 0) {
				GameManager.instance.canvasMgrInstance.ShakeLifeHUD (); 
				GameManager.instance.canvasMgrInstance.ShowLifeCanvasGroup (); 
				rb.isKinematic = true;
				return; 
			}

			if (t.phase == TouchPhase.Began) {
				if (!isJoystickStarted) {
					FingerOnScreen ();
				}
			} else if (t.phase == TouchPhase.Moved) {
				if (!isJoystickStarted) {
					FingerOnScreen ();
				}
				Vector3 now = Input.touches [0].position;
				// The vertical drag on screen maps to world z; y stays 0, so aiming is flat.
				direction = new Vector3 (now.x - startJoystick.x, 0, now.y - startJoystick.y);
				direction *= horizontalControlSmoothness;
				FingerMoveWithTrackpadDirection ();
			}
		}
	}

	//if you want to control with mouse
	private void DetectTrackpad () {
		// Mouse input is ignored while time is slowed or paused.
		if (Time.timeScale < 1) {
			return; 
		}
		if (Input.GetMouseButtonUp (0)) {
			FingerLifted (); 
		}
		if (Input.GetMouseButton (0)) {
			Vector3 now = Input.mousePosition; 
			if (GameManager.CurrentState == GameManager.GameState.ReadyToPlayState) {
				GameManager.StartGame ();
				UpdateAimPreference (); 
				maxPower += maxPower * GameManager.ExtraMaxShotPower; 
				powerMultiplication = maxPower / powerControlSensitivity; 
			}
			if (GameManager.CurrentLife <= 0) {
				GameManager.instance.canvasMgrInstance.ShakeLifeHUD (); 
				GameManager.instance.canvasMgrInstance.ShowLifeCanvasGroup (); 
				rb.isKinematic = true;
				return; 
			}
			//interactive transformation
			if (!isJoystickStarted) {
				FingerOnScreen ();
			}

			direction = new Vector3 (now.x - startJoystick.x, 0, now.y - startJoystick.y);
			direction *= horizontalControlSmoothness;
			FingerMoveWithTrackpadDirection ();
		}
	}
}
