/*
 * Shows a popup for a newly unlocked costume. UnlockCostume fills the icon, price, name and rarity
 * from the given CostumeInfo and CostumeManager, then AnimateIn fades in an overlay and pops in
 * the elements of objects, several with endless pulse or spin loops. Both buttons close through
 * AnimateOut, and the Play button first makes the costume the main one. When the close animation
 * finishes, the unlock is completed, confetti plays, events are checked if requested and the page
 * deactivates. Every tween uses SetUpdate(true), so the page animates on unscaled time even while
 * Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnlockPageController : MonoBehaviour
{
    public Image overlay;
    public Image iconImage;
    public Text nameText;

    public Text sellingPriceText;

    public Text rarityText;

    /// <summary>
    /// Indexed by position 0 to 7 in both animations, so it must hold at least eight entries in
    /// that fixed order.
    /// </summary>
    public RectTransform[] objects;

    CostumeInfo currentCostumeInfo;

    /// <summary>
    /// Kept from UnlockCostume until the close tween completes, where it decides whether
    /// GameManager.CheckEvent runs.
    /// </summary>
    bool shouldCallBackCheckEvent;

    public void UnlockCostume(CostumeInfo costumeInfo, bool shouldCheckEvent) {
        shouldCallBackCheckEvent = shouldCheckEvent;
        // Stored so OnPressPlayButton can later equip this same costume.
        currentCostumeInfo = costumeInfo;

        iconImage.sprite = currentCostumeInfo.uiSpriteImage;

        sellingPriceText.text = currentCostumeInfo.sellingPrice.ToString();
        rarityText.color = CostumeManager.GetRarityColor(currentCostumeInfo.costumeID);

        nameText.text = CostumeManager.GetCostumeName(currentCostumeInfo.costumeID);
        rarityText.text = CostumeManager.GetRarityDescription(currentCostumeInfo.costumeID);

        AnimateIn();
    }

    void AnimateIn() {
        for (int i = 0; i < objects.Length; i++)
        {
            // Every element starts at zero scale so it pops in from nothing, which also resets a
            // page that is being reopened.
            objects[i].transform.localScale = Vector3.zero;            
        }

        // A zero-length fade snaps the overlay alpha to 0 before it fades to 0.3 over 0.25
        // seconds.
        overlay.DOFade(0, 0).SetUpdate(true);

        // Elements only begin growing once the overlay fade completes, so the full reveal takes
        // about 0.45 to 0.55 seconds.
        overlay.DOFade(0.3f, 0.25f).SetUpdate(true).OnComplete( () => {
            objects[0].transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete( () => {
                // Pulses between scale 1 and 1.1, 0.5 seconds each way, until AnimateOut kills it.
                objects[0].transform.DOScale(Vector3.one * 1.1f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            });

            objects[1].transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete( () => {
                objects[1].transform.DOScale(Vector3.one * 1.3f, 0.7f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            });

            // Elements 2, 3, 6 and 7 simply grow to full size with no loop.
            objects[2].transform.DOScale(Vector3.one, 0.2f).SetUpdate(true);
            objects[3].transform.DOScale(Vector3.one, 0.2f).SetUpdate(true);

            objects[4].transform.DOScale(Vector3.one, 0.3f).SetUpdate(true).OnComplete( () => {
                // The unlock sound plays when objects[4] reaches full size, 0.3 seconds after the
                // fade ends.
                SoundManager.PlaySFXInArray(SoundManager.instance.unlockNewHatSFX, transform.position, 1);
                objects[4].transform.DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                // One full turn every 13.3 seconds, repeated forever; objects[5] below turns the
                // opposite way every 15.7 seconds.
                objects[4].transform.DOBlendableRotateBy(new Vector3(0, 0,360), 13.3f, RotateMode.WorldAxisAdd)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Restart)
                    .SetUpdate(true);
            });

            objects[5].transform.DOScale(Vector3.one, 0.3f).SetUpdate(true).OnComplete( () => {
                objects[5].transform.DOScale(Vector3.one * 1.3f, 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                objects[5].transform.DOBlendableRotateBy(new Vector3(0, 0,-360), 15.7f, RotateMode.WorldAxisAdd)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Restart)
                    .SetUpdate(true);
            });

            objects[6].transform.DOScale(Vector3.one, 0.2f).SetUpdate(true);
            objects[7].transform.DOScale(Vector3.one, 0.2f).SetUpdate(true);

        });
    }

    /// <summary>
    /// Looping pulses and spins must be killed before shrinking, or they keep fighting the scale
    /// tween; objects[5] is never shrunk here, but its loops stop too. Killing the overlay fade
    /// keeps an intro not yet begun from starting on the closed page.
    /// </summary>
    void AnimateOut() {
        overlay.DOKill();
        objects[5].transform.DOKill();

        objects[0].transform.DOKill();
        objects[0].transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true);

        objects[1].transform.DOKill();
        objects[1].transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true);

        // Elements 2, 6 and 7 never get loops, so they shrink without a prior kill.
        objects[2].transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true);

        objects[4].transform.DOKill();
        objects[4].transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true);

        // Only this tween's completion finishes the unlock and hides the page; a second press
        // replaces the first one's tween, so it runs once per close.
        objects[3].transform.DOKill();
        objects[3].transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true).OnComplete( () => {
            // The unlock is finished and confetti is played before the page deactivates itself
            // last.
            GameManager.FinishUnlockingCostume();
            GameManager.instance.playerInstance.PlayGameplayConfetti();

            if (shouldCallBackCheckEvent) {
                GameManager.CheckEvent();
            }

            gameObject.SetActive(false);
        });

        objects[6].transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true);
        objects[7].transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true);
    }

    /// <summary>
    /// Closes without changing the equipped costume.
    /// </summary>
    public void OnPressCloseButton() {
        SoundManager.PlayTapSFX();
        AnimateOut();
    }

    public void OnPressPlayButton() {
        SoundManager.PlayTapSFX();
        // Equips the shown costume and updates the player before the page closes.
        CostumeManager.SetMainCostume(currentCostumeInfo.costumeID);
        GameManager.instance.playerInstance.UpdateCostumeWithAnim(true);
        AnimateOut();
    }

}
