/*
 * Animates a coin reward popup. The panel scales up from zero after a delay, a DOTween tween
 * counts the displayed number from 0 to the amount while a particle burst plays, and at the end
 * the coins can be credited and the panel shrunk away.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CoinBurstAnimController : MonoBehaviour
{

    public Text coinText;
    public GameObject coinburstParticle;
    public AudioClip countingUpSFX;
    public AudioClip coinBurstSFX;

    void PlaySFX()
    {
        SoundManager.PlaySFXInArray(coinBurstSFX, transform.position, 1);
    }

    /// <summary>
    /// Timing for a delay d: the scale-up starts at d, the sound plays at d + 0.5 s, the count
    /// starts at d + 0.2 s, and the optional shrink starts 1.2 s after the count completes. Coins
    /// are credited only in the count's OnComplete.
    /// </summary>
    public void AnimateAmountWithScaleDown(int amount, bool shouldScaleDown, float delay, bool shouldAddCoin)
    {
        coinburstParticle.SetActive(true);
        GetComponent<RectTransform>().localScale = Vector3.zero;
        coinText.gameObject.SetActive(true);
        coinText.text = "0";

        int tempAmount = 0;
        GetComponent<RectTransform>().DOScale(Vector3.one * 1.5f, 0.25f).SetDelay(delay).OnStart(delegate ()
        {
            Invoke("PlaySFX", 0.5f);
            DOTween.To(() => tempAmount, x => tempAmount = x, amount, 0.25f * Time.timeScale).SetDelay(0.2f).OnStart(delegate()
            {
                coinburstParticle.GetComponent<ParticleSystem>().Play();
            })
                .OnComplete (delegate ()
                {
                    if (shouldAddCoin)
                    {
                        GameManager.ExtraCoin(amount);
                    }
                    if (shouldScaleDown)
                    {
                        GetComponent<RectTransform>().DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).SetDelay(1.2f);
                    }
                }).OnUpdate(delegate () {
                    coinText.text = tempAmount.ToString();
                });
        });
    }
}
