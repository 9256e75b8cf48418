/*
 * Shows an unlock popup for a character: UnlockCharacter fills the icon, name and rarity from the
 * given info and plays an entrance animation, and the close button plays an exit that hides the
 * page. Every tween uses SetUpdate(true), so it runs on unscaled time even while Time.timeScale is
 * zero. Both animations address objects by index, so the array needs at least seven entries.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnlockCharacterPageController : MonoBehaviour
{
    public Image overlay;
    public Image iconImage;
    public Text nameText,rarityText;

    public RectTransform[] objects;

    CharacterBallInfo currentCharacterInfo;

    public void UnlockCharacter(CharacterBallInfo characterInfo)
    {
        currentCharacterInfo = characterInfo;

        iconImage.sprite = currentCharacterInfo.uiSpriteImage;
        rarityText.color = CharacterManager.GetRarityColor(currentCharacterInfo.characterID);
        nameText.text = currentCharacterInfo.characterName;
        rarityText.text = CharacterManager.GetRarityDescription(currentCharacterInfo.characterID);

        AnimateIn();
    }

    void AnimateIn()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            // Each element starts at zero scale so it pops in only after the overlay fade
            // completes.
            objects[i].transform.localScale = Vector3.zero;
        }

        // A zero-duration fade sets the overlay alpha to 0 at once, so the 0.25 s fade to 0.3
        // starts from transparent.
        overlay.DOFade(0f, 0f).SetUpdate(true);
        overlay.DOFade(0.3f, 0.25f).SetUpdate(true).OnComplete(() =>
            {
                objects[0].DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(()=>
                    {
                        // After its 0.2 s pop-in, this loops forever, pulsing between scale 1 and
                        // 1.1 every 0.5 s, until AnimateOut kills it.
                        objects[0].DOScale(Vector3.one * 1.1f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo).SetUpdate(true);
                    });

                objects[1].DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
                    {
                        objects[1].DOScale(Vector3.one * 1.3f, 0.7f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                    });

                objects[2].DOScale(Vector3.one, 0.2f).SetUpdate(true);
                objects[3].DOScale(Vector3.one, 0.2f).SetUpdate(true);

                objects[4].DOScale(Vector3.one, 0.3f).SetUpdate(true).OnComplete(() =>
                    {
                        // The unlock sound plays when element 4 finishes its 0.3 s pop-in.
                        SoundManager.PlaySFXInArray(SoundManager.instance.unlockNewHatSFX, transform.position);
                        objects[4].DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

                        // Adds one full turn every 13.3 s without end; element 5 turns the
                        // opposite way at 15.7 s per turn.
                        objects[4].DOBlendableRotateBy(new Vector3(0f,0f,360f),13.3f,RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);
                    });

                objects[5].DOScale(Vector3.one, 0.3f).SetUpdate(true).OnComplete(() =>
                    {
                        objects[5].DOScale(Vector3.one * 1.3f, 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

                        objects[5].DOBlendableRotateBy(new Vector3(0f, 0f, -360f), 15.7f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);
                    });
                

                objects[6].DOScale(Vector3.one, 0.2f).SetUpdate(true);
            });
    }

    void AnimateOut()
    {
        // Killing first stops the endless loops on elements 0, 1, 4 and 5 so they cannot fight the
        // shrink; elements 2, 3 and 6 have no loops.
        objects[0].DOKill();
        objects[0].DOScale(Vector3.zero, 0.2f).SetUpdate(true);
        objects[1].DOKill();
        objects[1].DOScale(Vector3.zero, 0.2f).SetUpdate(true);
        objects[2].DOScale(Vector3.zero, 0.2f).SetUpdate(true);
        objects[4].DOKill();
        objects[4].DOScale(Vector3.zero, 0.2f).SetUpdate(true);
        objects[5].DOKill();
        objects[5].DOScale(Vector3.zero, 0.2f).SetUpdate(true);
        objects[3].DOScale(Vector3.zero, 0.2f).SetUpdate(true).OnComplete(() =>
            {
                // Element 3's shrink completion is the only place the page deactivates, after
                // GameManager.CheckEvent runs.
                GameManager.CheckEvent();
                gameObject.SetActive(false);
            });
        objects[6].DOScale(Vector3.zero, 0.2f).SetUpdate(true);
    }

    public void OnPressCloseButton()
    {
        SoundManager.PlayTapSFX();

        AnimateOut();
    }
}
