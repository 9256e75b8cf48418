/*
 * Ability that shows the ID's description text unformatted. Executing it changes no game state.
 */
using UnityEngine;

public class AbilitySellingPrice : Ability
{
    public float sellingPricePercentage;

    public override string GetAbilityDescription()
    {
        return GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID);
    }

    public override void ExecuteAbility()
    {

    }
}
