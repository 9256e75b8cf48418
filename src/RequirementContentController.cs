/*
 * Shows one Requirement as a UI row. UpdateContentWith writes its description and passes its
 * completion to RequirementComplete, which either tints the checkbox and text and pops in a
 * checkmark, or resets them to white.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RequirementContentController : MonoBehaviour
{
    public Text requirementText;
    public Image checkbox;
    public RectTransform checkmarkTransform;
    public Color completeColor;

    public bool requirementCompleted { get; set; }

    public void RequirementComplete(bool isCompleted)
    {
        requirementCompleted = isCompleted;

        // Complete Animation
        if (isCompleted)
        {
            checkbox.DOColor(completeColor, 0.2f);
            // The checkmark appears only after the 0.2s text tint ends, scaled up from zero with
            // an overshooting OutBack ease.
            requirementText.DOColor(completeColor, 0.2f).OnComplete(() => {

                checkmarkTransform.localScale = Vector3.zero;
                checkmarkTransform.gameObject.SetActive(true);
                checkmarkTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

            });
        }
        else
        {
            checkbox.color = Color.white;
            requirementText.color = Color.white;
            // The checkmark is left active but shrunk to zero, which hides it without deactivating
            // it.
            checkmarkTransform.localScale = Vector3.zero;
        }
    }

    public void UpdateContentWith(Requirement requirement)
    {
        requirementText.text = requirement.GetRequirementDescription();

        if (requirement.CheckIfRequirementCompleted())
        {
            RequirementComplete(true);
        }
        else
        {
            RequirementComplete(false);
        }
    }

}
