/*
 * Puts a UI button into one of three visual states: disabled, normal or highlighted. It toggles
 * Button.interactable, swaps the Image and Shadow colors between values cached in Awake and fixed
 * grey tones, and drives the Animator's "isHighlighted" flag. Subclasses extend it through empty
 * virtual hooks: one runs at the end of Awake and one after each state change. The state methods
 * depend on Awake having cached the components and original colors first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : MonoBehaviour
{
    public Animator myAnimator;
    Button myButton;
    Text myText;
    Image mainButtonImage;
    public Shadow mainButtonShadow;

    Color originalMainButtonColor;
    Color originalMainButtonShadowColor;
    Color originalTextColor;
    Color disableMainButtonColor;
    /// <summary>
    /// Being protected, these two grey tones can be read or changed by subclasses in their hooks.
    /// </summary>
    protected Color disableMainButtonShadowColor;
    protected Color disableTextColor;

    protected virtual void ExtraDisableButton()
    {

    }

    protected virtual void ExtraNormalButton()
    {

    }

    protected virtual void ExtraHighlightButton()
    {

    }

    protected virtual void OnExtraAwakeMethod()
    {

    }

    void Awake()
    {
        myAnimator = GetComponent<Animator>();
        if (myButton == null)
        {
            myButton = GetComponent<Button>();
        }
        myButton = GetComponent<Button>();
        myText = GetComponentInChildren<Text>();

        mainButtonImage = GetComponent<Image>();
        // This replaces any Shadow assigned in the inspector with the one on this object; the
        // lines below dereference both the Image and the Shadow, while the child Text is optional.
        mainButtonShadow = GetComponent<Shadow>();

        // The original colors are cached here so NormalButton and HightlightButton can restore
        // them after DisableButton greys the button out.
        originalMainButtonColor = mainButtonImage.color;
        originalMainButtonShadowColor = mainButtonShadow.effectColor;

        if (myText != null)
        {
            originalTextColor = myText.color;
        }

        disableMainButtonColor = new Color(0.57f, 0.57f, 0.57f);
        disableMainButtonShadowColor = new Color(0.234f, 0.234f, 0.234f);
        disableTextColor = new Color(0.79f, 0.79f, 0.79f);

        OnExtraAwakeMethod();
    }

    public void DisableButton()
    {
        // The flag is cleared while the Animator is still enabled, and only on an active object;
        // the Animator is then disabled either way.
        if (gameObject.activeInHierarchy && myAnimator != null)
        {
            myAnimator.SetBool("isHighlighted", false);
        }
        DisableAnimator();
        myButton.interactable = false;
        mainButtonImage.color = disableMainButtonColor;
        mainButtonShadow.effectColor = disableMainButtonShadowColor;
        if (myText != null)
        {
            myText.color = disableTextColor;
        }

        ExtraDisableButton();
    }

    public void HightlightButton()
    {
        if (gameObject.activeInHierarchy && myAnimator != null)
        {
            // The Animator is re-enabled only when the object is active; on an inactive object
            // only the interactable state and colors change.
            EnableAnimator();
            myAnimator.SetBool("isHighlighted", true);
        }
        if (myButton == null)
        {
            myButton = GetComponent<Button>();
        }
        myButton.interactable = true;
        mainButtonImage.color = originalMainButtonColor;
        mainButtonShadow.effectColor = originalMainButtonShadowColor;
        if (myText != null)
        {
            myText.color = originalTextColor;
        }

        ExtraHighlightButton();
    }

    public void NormalButton()
    {
        if (gameObject.activeInHierarchy && myAnimator != null)
        {
            // Same as highlighting except the flag is set to false, giving the animated idle state
            // with full colors.
            EnableAnimator();
            myAnimator.SetBool("isHighlighted", false);
        }
        if (myButton == null)
        {
            myButton = GetComponent<Button>();
        }
        myButton.interactable = true;
        mainButtonImage.color = originalMainButtonColor;
        mainButtonShadow.effectColor = originalMainButtonShadowColor;
        if (myText != null)
        {
            myText.color = originalTextColor;
        }

        ExtraNormalButton();
    }

    public void DisableAnimator()
    {
        if (myAnimator != null)
        {
            myAnimator.enabled = false;
        }
    }

    public void EnableAnimator()
    {
        if (myAnimator != null)
        {
            myAnimator.enabled = true;
        }
    }

}
