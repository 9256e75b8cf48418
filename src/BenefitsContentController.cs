/*
 * Fills one benefit row in the UI: stars up to the level, the benefit's description, and a
 * completed marker shown when upgraded.
 */
using UnityEngine;
using UnityEngine.UI;

public class BenefitsContentController : MonoBehaviour
{
    public Text benefitText;
    public Image[] starImageList;
    public GameObject completedImage;
    public Color starColor;

    public void UpdateContentWith(int level, Benefit benefit, bool isUpgraded)
    {
        // Only the first level stars are tinted and get shadows; the rest keep their current look.
        // A level larger than the star count throws an index error.
        for (int index = 0; index < level; index++)
        {
            starImageList[index].color = starColor;
            starImageList[index].GetComponent<Shadow>().enabled = true;
        }

        benefitText.text = benefit.GetBenefitDescription();

        completedImage.SetActive(isUpgraded);
    }
}
