/*
 * Shows the current life count on a text that fades to 30% alpha, then fades out after a
 * one-second delay.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WorldCanvasLifeManager : MonoBehaviour {

	public Transform playerTransform;
	public Text lifeText;

	public void UpdateLifeText()
	{
		lifeText.text = GameManager.CurrentLife.ToString ();

		// Killing running fades makes each update restart the fade sequence with the new value.
		lifeText.DOKill ();
		lifeText.DOFade (0.3f, 0.2f).OnComplete (delegate 
		{
			lifeText.DOFade (0, 0.5f).SetDelay (1f);
		});
	}

}
