/*
 * Ability that adds its fraction to the static extra bomb range percentage, so repeated executions
 * accumulate. The description shows the fraction times 100, so 0.25 reads as 25.
 */
using UnityEngine;

public class AbilityIncreaseBombRange : Ability
{
    public float increaseExtraRangeAmountPercentage;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), increaseExtraRangeAmountPercentage*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.ExtraPercentageBombRange += increaseExtraRangeAmountPercentage;
    }

}
