/*
 * Ability that passes its integer to the game manager as the new max combo score. The same integer
 * is inserted into the ID's description template.
 */
using UnityEngine;

public class AbilityMaxComboScore : Ability
{
    public int maxComboScore;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), maxComboScore);
    }

    public override void ExecuteAbility()
    {
        GameManager.SetMaxComboScoreTo(maxComboScore);
    }

}
