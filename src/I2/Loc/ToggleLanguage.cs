/*
 * Cycles the current localization language every three seconds, starting three seconds after
 * Start, because test reschedules itself with Invoke.
 */
using UnityEngine;
using System.Collections.Generic;



namespace I2.Loc
{
    public class ToggleLanguage : MonoBehaviour
    {
        void Start()
        {
            Invoke("test", 3);
        }

        void test()
        {
            List<string> Langs = LocalizationManager.GetAllLanguages(true);
            int I = Langs.IndexOf(LocalizationManager.CurrentLanguage);
            // An unknown current language restarts at index 0, and otherwise the modulo wraps
            // around, so index 2 of 3 goes to 0.
            if (I < 0)
            {
                I = 0;
            }
            else
            {
                I = (I + 1) % Langs.Count;
            }
            LocalizationManager.CurrentLanguage = Langs[I];

            Invoke("test", 3);
        }
    }
}
