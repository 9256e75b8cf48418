using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world canvas over the ball: the aim ring fills with the shot power, and the ready image
/// shows once the power is enough to shoot.
/// </summary>
public class WorldCanvasManager : MonoBehaviour {

	public Transform playerTransform;
	public Image aimImage;
	public Image readyImage;

	public void ResetAimImage() {
		aimImage.fillAmount = 0;
		aimImage.gameObject.SetActive(false);
	}

	public void HideReadyImage() {
		readyImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// As a drag starts: moves onto the ball, which is held still while aiming, with an empty ring.
	/// </summary>
	public void UpdateAimImage() {
		transform.position = playerTransform.position;
		aimImage.fillAmount = 0;
		aimImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// The ring follows the power (0 to 1). Like the shot, ready needs more than the minimum.
	/// </summary>
	public void FillAimImage(float power, float minPower) {
		aimImage.fillAmount = power;
		readyImage.gameObject.SetActive(power > minPower);
	}
}
