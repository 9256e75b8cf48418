/*
 * Drives the gameplay camera: in LateUpdate during PlayState it follows the player along z, with a
 * one-way invisible wall that never moves back and sets how far back the camera may go. Offsets
 * measured in Awake from the scene layout keep the camera, wall, below-ground object and table
 * destroyer in step. Public methods called by other game code use DOTween to move the camera
 * between menu and shop poses, change field of view, and shake a parent transform. Several
 * completion callbacks switch GameManager state, and that state decides whether the follow logic
 * runs.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class CameraController : MonoBehaviour {

	/// <summary>
	/// Camera minus player position, taken once in Awake; used for following, respawn and teleport
	/// targets.
	/// </summary>
	private Vector3 offsetPlayerAndCamera;
	private Vector3 offsetPlayerAndInvisibleWall;
	/// <summary>
	/// Z of the invisible wall; only ever raised by the Max in LateUpdate, so the wall never moves
	/// backwards.
	/// </summary>
	private float minInvisibleWallZPos;

	public Transform cameraPosForInteriorShopTransform;
	public Transform cameraPosForExteriorShopTransform;
	public Transform cameraPosForMainMenuTransform;
	public Transform cameraPosForCharacterMenuTransform;

	public Transform belowGroundTransform;
	public Transform tableDestroyerTransform;
	public Transform playerInstance;

	public Transform invisibleWallTransform;
	public Transform cameraParentTransform;

    public float minX, maxX;
	private float originalOrthoSize;

	public ParticleSystem goalParticleFX;

	public Light directionalLight;
	public Color[] lightColor;
	public float[] lightIntensity;
	private float minPosZ, maxPosZ;

	private float newPosZ;
	private Vector3 playerNewPos;

	private float extraPressureZ;
	private float delayBeforeAddingExtraPressure;
	public float cameraPressureSpeed;

	public float cameraFrenzyMultiplier = 1.2f;
	public float cameraFrenzyLerp = 2.25f;

	public float mainMenuFOV = 42f;
	public float characterMenuFOV = 42f;
	public float exteriorShopFOV = 42f;
	public float interiorShopFOV = 32f;

	/// <summary>
	/// Multiplied by Time.deltaTime each frame: at 60 fps, 7.78 / 60 ≈ 0.13, so the camera closes
	/// about 13% of the remaining z gap per frame.
	/// </summary>
	private float lerp = 7.78f;

	private Camera myCam;
	private Vector3 cameraGameplayPos;

	public float zoomOutDelay;
	private float screenScaleRatio;
    public ParticleSystem rainFX;
    public ParticleSystem snowFX;

    private float belowCameraYPos;
    private float zOffsetTableDestroyer;
    public float zOffsetBelowGround;

	private bool isInvisibleWallOn;

	private void Awake() {
        myCam = GetComponent<Camera>();
		// The offsets below depend on where the objects sit in the scene when Awake runs, so
		// placing them in the editor sets the gameplay framing.
		offsetPlayerAndCamera = transform.position - playerInstance.transform.position;
		minInvisibleWallZPos = invisibleWallTransform.position.z;
		offsetPlayerAndInvisibleWall = invisibleWallTransform.position - playerInstance.transform.position; 
        zOffsetBelowGround = belowGroundTransform.position.z - transform.position.z;
        zOffsetTableDestroyer = tableDestroyerTransform.position.z - transform.position.z;
		TurnOffInvisibleWall();
        screenScaleRatio = 1f;
        // Only on this path is screenScaleRatio not 1. It scales the main menu pose's y and the y
        // used by CameraInNormalMode.
        if(GameSingleton.IsiPhoneX) {
            screenScaleRatio = GameSingleton.ScreenScaleRatio;
            cameraPosForMainMenuTransform.position = new Vector3(
                cameraPosForMainMenuTransform.position.x,
                cameraPosForMainMenuTransform.position.y * screenScaleRatio,
                cameraPosForMainMenuTransform.position.z
            );
            interiorShopFOV = 36f;
        }
	}

	private void TurnOffInvisibleWall() {
		isInvisibleWallOn = false;
		invisibleWallTransform.gameObject.SetActive(false);
	}
	private void TurnOnInvisibleWall() {
		isInvisibleWallOn = true;
		invisibleWallTransform.gameObject.SetActive(true);
	}

	public void PlayGoalParticleFX() {
		// Stopping first makes a repeated goal restart the effect from its beginning.
		if(goalParticleFX.isPlaying) {
			goalParticleFX.Stop();
		} 
		goalParticleFX.Play();
	}

	public void SuccessRespawn() {
		minPosZ = playerInstance.transform.position.z + offsetPlayerAndCamera.z;
		// Follow logic in LateUpdate only runs in PlayState, so it resumes after this half-second
		// glide ends.
		transform.DOMoveZ(minPosZ, 0.5f).OnComplete(
			() => { GameManager.ChangeState(GameManager.GameState.PlayState);}
		);
	}

	public void MoveCameraToPositionAndRotation(Vector3 pos, Vector3 rotation, float inputMinZ, float inputMaxZ) {
		// Bounds, state change and aim update wait for the move to finish. The rotation tween runs
		// alongside it for the same 0.5 s.
		transform.DOMove(pos, 0.5f).OnComplete(
			()=>{
				minPosZ = inputMinZ;
				maxPosZ = inputMaxZ;
				GameManager.ChangeState(GameManager.GameState.SpecialTableState);
				GameManager.instance.playerInstance.UpdateAimPreference();
			}
		);
		transform.DORotate(rotation, 0.5f);
	}

    public void ClearEnvironment() {
        rainFX.Stop();
        snowFX.Stop();
    }

	public void EnvironmentChange() {
        EnvironmentEffects.Type currentEnvironmentType = GameManager.instance.courseManagerInstance.GetEnvironmentEffects();
        switch(currentEnvironmentType) {
            case EnvironmentEffects.Type.Clear:
                rainFX.Stop();
                snowFX.Stop();
                break;
            case EnvironmentEffects.Type.Raining:
                rainFX.Play();
                snowFX.Stop();
                break;
            case EnvironmentEffects.Type.Snowing:
                rainFX.Stop();
                snowFX.Play();
                break;
            case EnvironmentEffects.Type.Dungeon:
                rainFX.Stop();
                snowFX.Stop();
                break;
            default:
                break;
        }

		// The enum value is used as an index, so lightColor and lightIntensity need one entry per
		// type, in enum order. Otherwise the lookup throws. In the default case the effects are
		// left as they are, but the light still tweens.
		directionalLight.DOColor (lightColor [(int)currentEnvironmentType], 0.5f);
		directionalLight.DOIntensity (lightIntensity [(int)currentEnvironmentType], 0.5f);
	}

	public void CameraFocusToPosition(Vector3 pos) {
		transform.DOMove (pos, 0.2f);
	}

	public void CameraFocusToPositionAndBack(Vector3 pos) {
        // Captured before the tween starts, so the camera returns to where it was. It holds at pos
        // for 1.5 s before going back.
        Vector3 originalPos = transform.position;
		this.transform.DOMove(pos,0.2f).OnComplete(()=>{
			this.transform.DOMove(originalPos,0.2f).SetDelay(1.5f);
		});
	}

	public void CameraInCharacterMenuModeWithDuration(float duration) {
		// Kills running move and rotate tweens on the transform so they do not fight the new ones.
		transform.DOKill();
		myCam.DOFieldOfView(characterMenuFOV,duration);
		transform.DOMove(cameraPosForCharacterMenuTransform.position, duration);
		transform.DORotate(cameraPosForCharacterMenuTransform.rotation.eulerAngles, duration).SetEase(Ease.OutQuart);
	}

	public void CameraInExteriorShopModeWithDuration(float duration) {
		myCam.DOFieldOfView(exteriorShopFOV,duration);
		transform.DOMove(cameraPosForExteriorShopTransform.position, duration);
		transform.DORotate(cameraPosForExteriorShopTransform.rotation.eulerAngles, duration).SetEase(Ease.OutQuart);
	}

	public void CameraInInteriorShopModeWithDuration(float duration) {
		myCam.DOFieldOfView(interiorShopFOV,duration);
		transform.DOMove(cameraPosForInteriorShopTransform.position, duration);
		transform.DORotate(cameraPosForInteriorShopTransform.rotation.eulerAngles, 0f).SetEase(Ease.OutQuart);
	}

	public void CameraInViewMode() {
		if(GameManager.CurrentState == GameManager.GameState.PlayState) {
			// Kills tweens on the Camera component, so a pending FOV tween from gameplay or
			// game-over mode cannot undo this zoom-out.
			myCam.DOKill();
			myCam.DOFieldOfView(50f,3f).SetEase(Ease.InOutQuad).SetDelay(zoomOutDelay);
		}
	}

	public void CameraInReadyToPlayMode() {
		myCam.DOFieldOfView(mainMenuFOV,0.2f);
		transform.DOMove(cameraPosForMainMenuTransform.position, 0.3f).SetEase(Ease.OutQuint);
		transform.DORotate(cameraPosForMainMenuTransform.rotation.eulerAngles, 0.3f).SetEase(Ease.OutQuint);
	}

	public void CameraInNormalMode() {
		// With screenScaleRatio 1 the target is (0, 30, -20).
		transform.DOMove (new Vector3(0,30 * screenScaleRatio, -20), 0.2f);
	}

	public void CameraInGameplayMode() {
		if(GameManager.CurrentState == GameManager.GameState.PlayState) {
			myCam.DOKill();
			// A quick punch in to 38, then after 1 s a slow 3 s ease back out to 50.
			myCam.DOFieldOfView(38f,0.25f).OnComplete(()=>{
				myCam.DOFieldOfView(50f,3f).SetDelay(1f);
			});
		}
	}

	public void CameraInGameOverMode() {
		if(GameManager.CurrentState == GameManager.GameState.PlayState) {
			myCam.DOKill();
			myCam.DOFieldOfView(30f,0.25f).OnComplete(()=>{
				myCam.DOFieldOfView(42f,2.5f).SetDelay(1f);
			});
		}
	}

	public void CameraInSuccessContinueMode() {
		myCam.DOKill();
		myCam.DOFieldOfView(38f,0.25f);
	}

	public void SetMinAndMaxCamera(float minInput, float maxInput) {
		minPosZ = minInput;
		maxPosZ = maxInput;
	}

	private void LateUpdate() {
		if(GameManager.CurrentState == GameManager.GameState.PlayState) {
			
			// Example with camera offset z -20, wall offset z -25 and wall at 5: the player moves
			// back from 30 to 20. nextPlayPosZ becomes 0, while the wall stays at 5, giving 8 with
			// the margin. So the camera stops at 8 and the wall switches on. It switches off once
			// the player reaches 28, where nextPlayPosZ is 8 again.
			minInvisibleWallZPos = Mathf.Max(playerInstance.position.z + offsetPlayerAndInvisibleWall.z, minInvisibleWallZPos);
			float nextMinInvisibleWallZ = minInvisibleWallZPos + 3f;
			float nextPlayPosZ = playerInstance.position.z + offsetPlayerAndCamera.z;

			newPosZ = Mathf.Max(nextPlayPosZ, nextMinInvisibleWallZ);

			if(!isInvisibleWallOn) {
				if((nextPlayPosZ - newPosZ < 0)) {
					TurnOnInvisibleWall();
				}
			}
			else {
				if((nextPlayPosZ - newPosZ >= 0)) {
					TurnOffInvisibleWall();
				}
			}
			// Only z is smoothed; x and y keep whatever tweens or earlier poses set.
			transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(transform.position.z,newPosZ, lerp * Time.deltaTime));

			invisibleWallTransform.position = new Vector3(invisibleWallTransform.position.x,invisibleWallTransform.position.y,minInvisibleWallZPos);

			// These two follow the camera's smoothed z with the offsets from Awake, but their x
			// and y are fixed values.
			belowGroundTransform.position = new Vector3(0f, -10f, transform.position.z + zOffsetBelowGround);
            tableDestroyerTransform.position = new Vector3(0f, -4.27f, transform.position.z + zOffsetTableDestroyer);
		}
	}

	public void PlayerIsTeleportingToPosition(Vector3 pos) {
		transform.DOMove(pos + offsetPlayerAndCamera, 1f).SetEase(Ease.InOutQuad);
	}

	public void ShakeCameraForPositiveExperience(float strength) {
		// Shakes act on the parent, so they add to the camera's own position, which LateUpdate
		// writes every frame. SetUpdate(true) lets them run regardless of Time.timeScale.
		cameraParentTransform.DOShakePosition(0.5f,strength,10,0,false,true).SetUpdate(true);
		cameraParentTransform.DOShakeRotation(0.5f,new Vector3(0,0,150),10,1,true).SetUpdate(true).OnComplete(()=>{
			// Snaps the parent back to zero rotation so the shake leaves no tilt.
			cameraParentTransform.DORotate(new Vector3(0,0,0),0.1f);
		});
	}

	public void ShakeCamera(float strengthAmount, float duration) {
		cameraParentTransform.DOShakePosition(duration,1f * strengthAmount,50,0,false,true).SetUpdate(true);
		cameraParentTransform.DOShakeRotation(duration,new Vector3(0,0,150),50,1,true).SetUpdate(true).OnComplete(()=>{
			cameraParentTransform.DORotate(new Vector3(0,0,0),0.1f);
		});
	}

	public void StopShakeCameraLoop() {
		// Kills every tween on the parent, including one-off shakes and the rotation reset, not
		// only the loop.
		cameraParentTransform.DOKill();
	}
	public void ShakeCameraLoop(float strengthAmount, float duration) {
		// Loops forever (-1) until StopShakeCameraLoop is called.
		cameraParentTransform.DOShakePosition(duration,strengthAmount,1,90f,false,true).SetLoops(-1,LoopType.Restart);
	}

	public void ShakeCameraForCollect() {
		// Shakes only along y, so the view bobs vertically.
		cameraParentTransform.DOShakePosition(0.5f, new Vector3(0,1,0),20,0,false,true).SetUpdate(true);
	}
}
