/*
 * Draws one order row in the order menu, created per order by CustomerOrderMenuController. It
 * shows a checkmark, the "progress/target" text, the hat sprite and a "name (area)" label. It also
 * leaves isCompleted set, which the menu reads to decide the collect button state.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Analytics;

public class CustomerOrderContent : MonoBehaviour
{
    #region Var
    public Image hatImage;
    public Text hatNameText;
    public Text progressText;
    public bool isCompleted;
    public GameObject checkmarkObj;
    #endregion
	
    public void UpdateCustomerOrderWith(CustomerOrder customerOrder)
    {
        // >= makes an order count as done once progress reaches the target.
        isCompleted = customerOrder.progressAmount >= customerOrder.successAmount;
        checkmarkObj.SetActive(isCompleted);

        progressText.text = string.Format("{0}/{1}", customerOrder.progressAmount, customerOrder.successAmount);
        CostumeInfo costumeInfo = CostumeManager.GetCostumeInfo(customerOrder.costumeID);
        hatImage.sprite = costumeInfo.uiSpriteImage;

        // Example: a costume named "Top Hat" from area "Beach" reads "Top Hat (Beach)".
        hatNameText.text = string.Format("{0} ({1})", costumeInfo.costumeName, costumeInfo.localisedAreaName);
    }
}
