/*
 * Slides the two door transforms apart, to world x -10 and 10, over half a second.
 */
using UnityEngine;
using DG.Tweening;

public class SwitchManager : MonoBehaviour
{
	public Transform doorLeft;
	public Transform doorRight;

	public void SwitchAction()
	{
		doorLeft.DOMoveX(-10, 0.5f);
		doorRight.DOMoveX(10, 0.5f);
	}
}
