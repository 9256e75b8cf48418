/*
 * Fills the shop banner toast from the manager's current customer and order list. It sets the
 * customer sprite and, for each order, the hat sprite, the "progress/target" text and a checkmark,
 * then shows either the completed or the incomplete panel. The manager calls UpdateContent before
 * sliding the banner in, and its Update pushes the reset countdown in through UpdateResetText.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Analytics;

public class CustomerOrderBannerController : MonoBehaviour
{
    #region Var
    public Image customerImage;
    public Text resetText;
    public Image[] hatImageList;
    public Text[] progressTextList;
    public GameObject[] checkmarkObjList;
    public GameObject[] hatholderObjList;
    public GameObject completedObj;
    public GameObject incompleteObj;
    #endregion

    public void UpdateContent()
    {
        customerImage.sprite = GameManager.instance.customerOrderManagerInstance.customerInstance.GetComponent<CharacterBallInfo>().uiSpriteImage;

        List<CustomerOrder> coList = GameManager.instance.customerOrderManagerInstance.customerOrderList;


        bool isAllCompleted = true;
        // Slot i of every UI array pairs with order i, so each array needs at least as many
        // entries as there are orders.
        for (int i = 0; i < coList.Count; i++)
        {
            CustomerOrder co = coList[i];

            // Uses >= so progress that is clamped at the target counts as done.
            bool isCOCompleted = co.progressAmount >= co.successAmount;
            checkmarkObjList[i].SetActive(isCOCompleted);

            // Any unfinished order clears the flag for good; with an empty list it stays true and
            // the completed panel is shown.
            if (isAllCompleted && !isCOCompleted)
            {
                isAllCompleted = false;
            }

            progressTextList[i].text = string.Format("{0}/{1}", co.progressAmount, co.successAmount);

            CostumeInfo costumeInfo = CostumeManager.GetCostumeInfo(co.costumeID);
            hatImageList[i].sprite = costumeInfo.uiSpriteImage;
        }

        // Only three holders exist; with two orders slot 2 is hidden, with one order slots 1 and 2
        // are hidden, and a later set with more orders shows them again.
        hatholderObjList[2].SetActive(coList.Count > 2);

        hatholderObjList[1].SetActive(coList.Count > 1);

        if (isAllCompleted)
        {
            incompleteObj.SetActive(false);
            completedObj.SetActive(true);
        }
        else
        {
            incompleteObj.SetActive(true);
            completedObj.SetActive(false);
        }
    }

    public void UpdateResetText(string description)
    {
        // Called every frame by the manager while the banner is showing, with an already formatted
        // countdown.
        resetText.text = description;
    }
}
