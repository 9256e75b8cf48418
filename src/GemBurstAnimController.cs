/*
 * Plays a gem reward animation: the panel scales up from zero, a particle burst fires, the label
 * counts up from zero to the amount, and at the end the gems can be credited and the panel scaled
 * away. Awake must run first, because it caches the particle system that
 * AnimateAmountWithScaleDown drives.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class GemBurstAnimController : MonoBehaviour {

    public Text gemText;
    public GameObject gemBurstParticle;

    private ParticleSystem gemParticleSystem;

    public AudioClip countingUpSFX;
    public AudioClip gemBurstSFX;

    void Awake() {
        gemParticleSystem = gemBurstParticle.GetComponent<ParticleSystem>();
    }

    void PlaySFX() {
        SoundManager.PlaySFXInArray(gemBurstSFX, this.transform.position, 1f);
    }

    public void AnimateAmountWithScaleDown(int amount, bool shouldScaleDown,float delay,bool shouldAddGem) {
        gemBurstParticle.SetActive(true);
        
        ParticleSystem.EmissionModule em = gemParticleSystem.emission;
        em.enabled = true;
        // The burst emits one particle per gem, but the amount is cast to short, so values outside
        // short's range do not carry through unchanged.
        em.SetBursts(new ParticleSystem.Burst[] { new ParticleSystem.Burst(0.0f, (short)amount) });

        transform.GetComponent<RectTransform>().localScale = Vector3.zero;
        gemText.gameObject.SetActive(true);
        gemText.text = "0";
        int tempAmount = 0;

        // After the delay the scale-up starts. From that moment the sound fires 0.5s later, and
        // the count-up starts 0.2s later and lasts 0.25 times Time.timeScale.
        transform.GetComponent<RectTransform>().DOScale(Vector3.one * 1.5f, 0.25f).SetDelay(delay).OnStart(() => {
            Invoke("PlaySFX", 0.5f);
            DOTween.To(() => tempAmount, x => tempAmount = x, amount, 0.25f * Time.timeScale).SetDelay(0.2f).OnStart(() => {
                gemParticleSystem.Play();
            }).OnComplete(() => {
                // Gems are credited only after the count-up completes, and the scale-down starts
                // 1.2s after that.
                if (shouldAddGem) {
                    GameManager.ExtraGem(amount);
                }
                if (shouldScaleDown) {
                    transform.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).SetDelay(1.2f);
                }
            }).OnUpdate(() => {
                this.gemText.text = tempAmount.ToString();
            });
        });
    }

}
