/*
 * Login screen in which a policy-and-terms toggle gates the start button, which calls the SDK
 * login. Two other buttons open the terms and policy web pages. Awake registers the static
 * instance and syncs the toggle with the flag, which starts as true. GameContinue marks the policy
 * as shown and hides the login prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UILogin : MonoBehaviour
{
    [SerializeField]
    Toggle tog_CheckMark;
    public static UILogin instance;
    public CanvasManager canvasManager;

    [SerializeField] Transform m_scaler;
    private bool IsReadPolicyAndTerms = true;

    private void Awake()
    {
        instance = this;
        tog_CheckMark.isOn = IsReadPolicyAndTerms;
        OnToggleValueChange(IsReadPolicyAndTerms);
    }

    public void GameContinue()
    {
        CanvasManager.IsShowPolicy = true;
        canvasManager.loginPrefab.SetActive(false);
    }
    
    public void StartGameButtonDelegate()
    {
        Debug.Log("start"+ IsReadPolicyAndTerms);
        if (IsReadPolicyAndTerms)
        {
            Yodo1SdkManager.instance.Login();
        }
    }

    public void TermsLinkButtonDelegate()
    {
        Debug.Log("term");
        Dictionary<string, string> info = new Dictionary<string, string>();
        Yodo1U3dUtils.openWebPage(Yodo1SdkManager.GetTermsLink(), info);
    }

    public void PolicyLinkButtonDelegate()
    {
        Dictionary<string, string> info = new Dictionary<string, string>();
        Yodo1U3dUtils.openWebPage(Yodo1SdkManager.GetPolicyLink(), info);
    }


    public void OnToggleValueChange(bool _value)
    {
        Debug.Log("value "+_value);
        // The flag is read from the toggle itself, not from the passed value, so the Awake call
        // also picks up the toggle's current state.
        IsReadPolicyAndTerms = tog_CheckMark.isOn;
    }
}
