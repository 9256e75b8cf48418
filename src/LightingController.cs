/*
 * Puts a Light on the same object into a closed or open look for each shop state, either instantly
 * or with tweens. Every call first kills the running tweens, so an earlier transition can't keep
 * changing the light after a new state is set.
 */
using DG.Tweening;
using UnityEngine;

public class LightingController : MonoBehaviour
{
    public AudioClip openLightSFX;
    private Light myLight;
    public float closeIntensity = 0.2f;
    public float openIntensity = 1f;

    public Color closeColor;
    public Color openColor;

    /// <summary>
    /// Kept so that the open-state flicker sequence can be killed as a whole.
    /// </summary>
    Tween lightFlickerTween;
    
    void Awake()
    {
        myLight = GetComponent<Light>();
    }

    void KillAnimation()
    {
        myLight.DOKill();
        if(lightFlickerTween != null)
        {
            lightFlickerTween.Kill();
        }
    }

    /// <summary>
    /// When animating, the closed-looking states fade intensity to closeIntensity over 1 s after a
    /// 1 s delay. ShopClosed switches the colour at once, while the other two switch it at the 1 s
    /// mark.
    /// </summary>
    public void ChangeLightToShopState(Shop.ShopState currentShopState, bool shouldAnimate = false)
    {
        KillAnimation();
        switch (currentShopState)
        {
            case Shop.ShopState.ShopClosed:
                if (shouldAnimate)
                {
                    myLight.DOIntensity(closeIntensity, 1).SetDelay(1);
                    myLight.DOColor(closeColor, 0.05f).SetDelay(0);

                }
                else
                {
                    myLight.intensity = closeIntensity;
                    myLight.color = closeColor;

                }
                break;
            case Shop.ShopState.ShopIsReadyToOpen:
                if (shouldAnimate)
                {
                    myLight.DOIntensity(closeIntensity, 1).SetDelay(1);
                    myLight.DOColor(closeColor, 0.05f).SetDelay(1);
                }
                else
                {
                    myLight.intensity = closeIntensity;
                    myLight.color = closeColor;
                }
                break;
            case Shop.ShopState.ShopIsOpenAndSelling:
                if (shouldAnimate)
                {

                    // The flicker steps through 0.5, 0.2, 0.8 and 0.5 at 0.1 s each, then reaches
                    // openIntensity over 0.2 s, 0.6 s in all, while the colour changes within 0.05
                    // s.
                    SoundManager.PlaySFXInArray(openLightSFX, transform.position, 1);
                    myLight.DOColor(openColor, 0.05f);
                    lightFlickerTween = DOTween.Sequence().Append(myLight.DOIntensity(0.5f, 0.1f)).Append(myLight.DOIntensity(0.2f, 0.1f)).Append(myLight.DOIntensity(0.8f, 0.1f)).Append(myLight.DOIntensity(0.5f, 0.1f)).Append(myLight.DOIntensity(openIntensity, 0.2f));

                }
                else
                {
                    myLight.intensity = openIntensity;
                    myLight.color = openColor;

                }
                break;
            case Shop.ShopState.ShopIsWaitingForCollection:
                if (shouldAnimate)
                {
                    myLight.DOIntensity(closeIntensity, 1).SetDelay(1);
                    myLight.DOColor(closeColor, 0.05f).SetDelay(1);
                }
                else
                {
                    myLight.intensity = closeIntensity;
                    myLight.color = closeColor;
                }
                break;
            // The basement is always lit instantly, whatever shouldAnimate is; for unlisted states
            // the call only stops running tweens.
            case Shop.ShopState.BasementFloor:
                myLight.intensity = openIntensity;
                myLight.color = openColor;
                break;
            default:
                break;
        }
    }
}
