/*
 * Saves booleans in PlayerPrefs as the integers 1 and 0, and reads any other stored integer back
 * as false.
 */
using UnityEngine; 

public class PlayerPrefsX {
	public static void SetBool (string name, bool booleanValue) {
		PlayerPrefs.SetInt (name, booleanValue ? 1 : 0); 
	}

	public static bool GetBool (string name) {
		return PlayerPrefs.GetInt (name) == 1 ? true : false; 
	}
	public static bool GetBool (string name, bool defaultValue) {
		// Without the key, the caller's default is returned instead of false.
		if (PlayerPrefs.HasKey (name)) {
			return GetBool (name); 
		}
		return defaultValue; 
	}
}
