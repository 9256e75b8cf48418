/*
 * Controls a character ball's look through the first material of its face and body renderers:
 * expressions swap the face texture by index, the body color is tweened from a palette, and
 * BlinkCharacter pulses the emission color. An idle coroutine blinks the eyes at random intervals,
 * and each expression call stops it first so the two don't both set the face texture.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CharacterBallController : MonoBehaviour
{
    public MeshRenderer faceRenderer;
    public MeshRenderer bodyRenderer;
    private Material bodyMaterial;
    private Material faceMaterial;

    public Color[] bodyColorList;
    public Texture[] faceTextureList;

    public float minRandomBlink = 2;
    public float maxRandomBlink = 3;

    private Tween blinkingTween;
    private bool isIdle;
    private Tween idleBlinkingFaceTween;

    private void Awake()
    {
        // Reading Renderer.materials gives this renderer its own material instances, so later
        // color and texture changes affect only this ball.
        faceMaterial = faceRenderer.materials[0];
        bodyMaterial = bodyRenderer.materials[0];
        bodyMaterial.color = bodyColorList[0];
    }

    private void SetFaceToIndex(int index)
    {
        faceMaterial.SetTexture("_MainTex", faceTextureList[index]);
    }

    public void IdleBlinkingFace()
    {
        isIdle = true;
        StartCoroutine("BlinkingEyeSequence");
    }

    /// <summary>
    /// Shows face 4 for 0.1 s, then face 0 for a random 2 to 3 s with the default bounds, looping
    /// until the coroutine is stopped.
    /// </summary>
    private IEnumerator BlinkingEyeSequence()
    {
        while (true)
        {
            SetFaceToIndex(4);
            yield return new WaitForSeconds(0.1f);
            SetFaceToIndex(0);
            yield return new WaitForSeconds(Random.Range(minRandomBlink, maxRandomBlink));
        }
    }

    public void NormalFace()
    {
        if (isIdle)
        {
            // StopAllCoroutines ends every coroutine on this component; the isIdle check means it
            // only runs when the idle blink was started.
            StopAllCoroutines();
            isIdle = false;
        }

        SetFaceToIndex(1);
    }

    public void HappyFace()
    {
        if (isIdle)
        {
            StopAllCoroutines();
            isIdle = false;
        }

        SetFaceToIndex(3);
    }

    /// <summary>
    /// Example: power 0.6 lies in [0.5, 0.75) and selects face 1; 0.75 and above selects face 2,
    /// and anything below 0.5 selects face 0.
    /// </summary>
    public void UpdateFaceBasedOnPower(float power)
    {
        if (isIdle)
        {
            StopAllCoroutines();
            isIdle = false;
        }

        if (power < 0.5f)
        {
            SetFaceToIndex(0);
        }
        else if (power < 0.75f)
        {
            SetFaceToIndex(1);
        }
        else
        {
            SetFaceToIndex(2);
        }
    }

    public void SetBodyColorToIndex(int index, float duration)
    {
        bodyMaterial.DOColor(bodyColorList[index], duration);
    }

    /// <summary>
    /// Any earlier blink is killed first so sequences don't stack. Each loop tweens emission to red
    /// and back to black, 1 s per loop for 5 loops, and the sequence's timeScale is tweened up to 3
    /// over 0.2 s, so the whole blink lasts about a third of its nominal 5 s.
    /// </summary>
    public void BlinkCharacter()
    {
        blinkingTween?.Kill();
        blinkingTween = DOTween.Sequence().SetLoops(5).Append(bodyMaterial.DOColor(Color.red, "_EmissionColor", 0.5f)).Append(bodyMaterial.DOColor(Color.black, "_EmissionColor", 0.5f));
        DOTween.To(() => blinkingTween.timeScale, x => blinkingTween.timeScale = x, 3f, 0.2f);
    }
}
