/*
 * Controls one shop floor's exterior. It exposes its upgrade requirements and seats hat
 * decorations in a slot. UpdateAnimation switches by shop state between an idle unit scale and a
 * looping pump with particles. It stores the looping tween so the next call can kill it before
 * starting another.
 */
using DG.Tweening;
using UnityEngine;

public class ShopExteriorController : MonoBehaviour
{
    public Transform hatDecoTransformSlot;
    public Transform particleTransformSlot;
    public Requirement[] requirementList; // The list of requirements to upgrade the shop for this floor

    public int upgradeCost; 
    public Shop.ShopFloor shopFloor;

    public string floorName;

    public ParticleSystem openParticle;
    private Tween scaleTween;


    public Requirement[] GetUpgradeRequirementList()
    {
        return requirementList;
    }

    public void UpdateAnimation(Shop.ShopState shopState)
    {
        // Every state except ShopIsOpenAndSelling and BasementFloor counts as idle here.
        if(shopState == Shop.ShopState.ShopClosed || shopState == Shop.ShopState.ShopIsWaitingForCollection || shopState == Shop.ShopState.ShopIsReadyToOpen)
        {
            // Restore the scale
            if(scaleTween != null)
            {
                scaleTween.Kill();
            }
            // Eases back to unit scale from wherever the killed pump left it.
            transform.DOScale(Vector3.one, 0.5f);

            // Kill the particle
            openParticle.Stop();
        }
        else
        {
            // Open the particle
            openParticle.Play();

            // Pumping Anim
            if(scaleTween != null)
            {
                scaleTween.Kill();
            }

            // Resets the scale first so the pump always starts from 1 and cannot drift between
            // calls.
            transform.localScale = Vector3.one;

            // Each loop runs four steps lasting 1.15s in all (0.25+0.5+0.25+0.15) and ends at unit
            // scale, so restarts join without a jump.
            scaleTween = DOTween.Sequence().SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Restart).Append(transform.DOScale(new Vector3(1.1f, 1f, 0.95f), 0.25f))
                .Append(transform.DOScale(new Vector3(0.9f, 0.9f, 1.1f), 0.5f))
                .Append(transform.DOScale(new Vector3(1.05f, 1.05f, 0.95f), 0.25f))
                .Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f));


        }

    }

    public void HatDecoAppearWithAnim(Transform hatDecoTransform, bool shouldAnim)
    {
        // With worldPositionStays false, the local rotation and position set below are relative to
        // the slot.
        hatDecoTransform.SetParent(hatDecoTransformSlot, false);

        if (shouldAnim)
        {
            hatDecoTransform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack);
        }
        else
        {
            hatDecoTransform.localScale = Vector3.one;
        }

        hatDecoTransform.transform.localRotation = Quaternion.Euler(hatDecoTransform.GetComponent<CostumeInfo>().localRotationForDeco);
        hatDecoTransform.transform.localPosition = hatDecoTransform.GetComponent<CostumeInfo>().localPosForDeco;
    }
}
