/*
 * Placeholder ability: its description is the untemplated ID text, and executing it changes
 * nothing.
 */
using UnityEngine;

public class AbilityNoAbility : Ability
{

    public override string GetAbilityDescription()
    {
        return GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID);
    }

    public override void ExecuteAbility()
    {

    }

}
