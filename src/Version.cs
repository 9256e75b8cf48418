/*
 * Writes the app version into the attached Text at start and on each localization event. It
 * subscribes in Awake and unsubscribes on disable or destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Version : MonoBehaviour 
{

	void Start () 
	{
		OnChangeLanguage ();
	}

	void Awake()
	{
		LocalizationManager.OnLocalizeEvent += OnChangeLanguage;
	}
	
	void OnDestroy()
	{
		LocalizationManager.OnLocalizeEvent -= OnChangeLanguage;
	}

	void OnDisable()
	{
		LocalizationManager.OnLocalizeEvent -= OnChangeLanguage;
	}

	void OnChangeLanguage()
	{
		GetComponent<Text>().text =  "Infinite Pool v" + Application.version;
	}

}
