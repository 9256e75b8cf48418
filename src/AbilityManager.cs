/*
 * Maps ability IDs to description keys: the enum's integer value indexes abilityDescriptionList
 * directly, so the array must follow the enum's order. When translation returns null, the raw key
 * is returned as the text.
 */
using I2.Loc;
using UnityEngine;

public class AbilityManager : MonoBehaviour
{
    public Ability.ID[] abilityIDList;
    public string[] abilityDescriptionList;

    public string GetAbilityDescriptionForID(Ability.ID abilityID)
    {
        string localizedString = LocalizationManager.GetTranslation(abilityDescriptionList[(int)abilityID]);
        if (localizedString != null)
        {
            return localizedString;
        }
        else {
            return abilityDescriptionList[(int)abilityID];
        }
    }
}
