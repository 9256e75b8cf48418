/*
 * Lists all known languages in a sibling Dropdown on enable, selects the current one, and makes
 * the user's pick the current language.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour
	{
		void OnEnable( )
		{
			var dropdown = GetComponent<Dropdown>();
			if (dropdown == null)
				return;
			
			string CurrentLanguage = LocalizationManager.CurrentLanguage;
			
			// Loads sources if none exist yet.
			if (LocalizationManager.Sources.Count==0)
				LocalizationManager.UpdateSources();
			
			var Languages = LocalizationManager.GetAllLanguages();
			
			dropdown.ClearOptions();
			
			dropdown.AddOptions(Languages);
			dropdown.value =Languages.IndexOf(CurrentLanguage);
			// Removing before adding keeps repeated enables from attaching the handler twice.
			dropdown.onValueChanged.RemoveListener(OnValueChanged);
			dropdown.onValueChanged.AddListener(OnValueChanged);
		}
		
		void OnValueChanged(int index)
		{
			var dropdown = GetComponent<Dropdown>();
			// A negative index falls back to the first option.
			if (index<0)
			{
				index = 0;
				dropdown.value = index;
			}
			
			LocalizationManager.CurrentLanguage = dropdown.options[index].text;
		}
	}
	
}
