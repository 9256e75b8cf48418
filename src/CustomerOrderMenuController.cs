/*
 * The shop's detail panel for the daily order. Awake stores the panel's layout position and parks
 * it 1000 units below it; ShowMenu rebuilds the rows and slides the panel up, and
 * HideCustomerOrderMenu slides it down and deactivates it. UpdateContent creates one
 * CustomerOrderContent row per order and sums their gem rewards. It then sets the collect button:
 * hidden with a checkmark once collected, highlighted when every order is done, and disabled
 * otherwise. Collecting pays out gems and tells the manager, while the reset button and the
 * manager's ResetTimer rebuild the rows through DestroyContent and UpdateContent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Analytics;
using DG.Tweening;

public class CustomerOrderMenuController : MonoBehaviour
{
	#region Var
	float originalDetailMenuPosY;
	RectTransform rectTransform;

    public ShopMenuController shopMenuInstance;

    public Image customerImage;
    public Text resetInText;
    public Transform contentHolderTransform;
    public CustomerOrderContent customerOrderContentPrefab;

    public Text rewardText;
    private int totalReward;

    private List<CustomerOrderContent> customerOrderContentList;

    public MyButton collectButton;

    public GameObject rewardCollectedCheckmarkObj;

    private string localisedDescription;
    #endregion

    private bool isRewardCollected;

    private void Awake() {
		rectTransform = GetComponent<RectTransform>();

        localisedDescription = LocalizationManager.GetTranslation("Resets in {0}");

		// The layout y is stored before the panel is moved, so the show and hide tweens move
		// between it and 1000 units below.
		originalDetailMenuPosY = rectTransform.anchoredPosition.y;
		Vector2 tempVect = rectTransform.anchoredPosition;
		tempVect.y = originalDetailMenuPosY - 1000;
		rectTransform.anchoredPosition = tempVect;
	}

    public void OnPressBackButton()
    {
        SoundManager.PlayCancelSFX();
        HideCustomerOrderMenu();
    }

    public void HideCustomerOrderMenu()
	{
		rectTransform.DOKill();
		rectTransform
			.DOAnchorPosY(originalDetailMenuPosY - 1000, 0.25f)
			.SetEase(Ease.InBack)
			.OnComplete(() => {
				// Deactivating after the slide-out also stops this Update's per-frame countdown
				// text.
				gameObject.SetActive(false);
			});
	}

    public void OnPressResetButton()
    {
        // Old rows are destroyed first, because UpdateContent starts a new list and would
        // otherwise leave them under the holder.
        DestroyContent();
        GameManager.instance.customerOrderManagerInstance.ResetCustomerAndOrder();
        GameManager.instance.shopTowerInstance.UpdateCustomerTransform();
        UpdateContent();
    }

	public void ShowMenu()
	{
        // The list is null before the first show, and DestroyContent indexes it.
        if(customerOrderContentList != null) {
            DestroyContent();
        }
        
        UpdateContent();
        // Sets the seen flag, and saves it only the first time.
        GameManager.instance.customerOrderManagerInstance.HasBeenSeenInShop();
        rectTransform.DOKill();
		rectTransform
			.DOAnchorPosY(originalDetailMenuPosY, 0.25f)
			.SetEase(Ease.OutBack)
			.SetDelay(0.15f);
	}

    public void UpdateContent()
    {
        totalReward = 0;

        customerImage.sprite = GameManager.instance.customerOrderManagerInstance.customerInstance.GetComponent<CharacterBallInfo>().uiSpriteImage;

        // A new list is made on every call, so callers destroy the previous rows first.
        customerOrderContentList = new List<CustomerOrderContent>();
        List<CustomerOrder> coList = GameManager.instance.customerOrderManagerInstance.customerOrderList;

        bool isAllCompleted = true;
        for (int i = 0; i < coList.Count; i++)
        {
            CustomerOrderContent co = Instantiate(customerOrderContentPrefab, contentHolderTransform);
            // The reward sums every order's gems, whether or not the order is complete.
            totalReward += coList[i].gemToReward;
            co.UpdateCustomerOrderWith(coList[i]);
            // Reads the isCompleted flag that the row just set in UpdateCustomerOrderWith.
            if (!co.isCompleted)
            {
                isAllCompleted = false;
            }

            customerOrderContentList.Add(co);
        }

        // This local copy sits alongside the manager's own flag, which it is read from here.
        isRewardCollected = GameManager.instance.customerOrderManagerInstance.isRewardCollected;

        rewardText.text = totalReward.ToString();

        if (isRewardCollected)
        {
            collectButton.gameObject.SetActive(false);
            rewardCollectedCheckmarkObj.SetActive(true);
        }
        else
        {
            collectButton.gameObject.SetActive(true);
            rewardCollectedCheckmarkObj.SetActive(false);

            if (isAllCompleted)
            {
                collectButton.HightlightButton();
            }
            else
            {
                collectButton.DisableButton();
            }
        }
    }

    public void OnPressCollectButton()
    {
        SoundManager.PlayTapSFX();
        // Pays the total summed by the last UpdateContent.
        GameManager.instance.canvasMenuInstance.AnimateGemBurstAmountWithScaleDown(totalReward,true, 0);
        GameManager.ExtraGem(totalReward);

        // The manager marks the reward collected and raises its count; the button and checkmark
        // are then switched directly, without rebuilding the rows.
        GameManager.instance.customerOrderManagerInstance.CollectReward();
        collectButton.gameObject.SetActive(false);
        rewardCollectedCheckmarkObj.SetActive(true);
    }

    public void DestroyContent()
    {
        // Destroys the row GameObjects but leaves their entries in the list; UpdateContent
        // replaces the list afterwards.
        for (int i = 0; i < customerOrderContentList.Count; i++)
        {
            Destroy(customerOrderContentList[i].gameObject);
        }
    }

	public void ResetContent()
    {

        Debug.Log("updating in Menu controller");

        DestroyContent();
        UpdateContent();

        // After a reset, the shop's customer model is replaced to match the manager's new
        // customer.
        GameManager.instance.shopTowerInstance.DestroyCurrentCustomer();
        GameManager.instance.shopTowerInstance.UpdateCustomerTransform();
        GameManager.instance.shopTowerInstance.PlayCustomerSmokePuff();

        shopMenuInstance.UpdateSpeechBubble();
    }

    private void Update()
    {
        float timeRemaining = GameManager.instance.customerOrderManagerInstance.timeRemaining;
        // Refreshed every frame from the manager's countdown while the panel is active.
        resetInText.text = string.Format(localisedDescription, GameSingleton.ConvertFloatToTime(timeRemaining));
    }
}
