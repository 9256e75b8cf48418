/*
 * Holds a shop entry's text, icon and marker references, plus an unlocked flag and its owning shop
 * menu, which are set from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentController : MonoBehaviour {

    public Text nameText;
    public Text coinText;
    public Image iconImage;
    public GameObject equipText;
    public GameObject checkmarkImage;

    public bool isUnlocked { set; get; }
    public ShopMenuController shopMenuInstance { set; get; }

}
