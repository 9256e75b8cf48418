/*
 * Ability that assigns its fraction to the static extra rare costume probability, overwriting
 * earlier values. The description shows the fraction as a percentage.
 */
using UnityEngine;

public class AbilityIncreaseSpawningHats : Ability
{
    public float increaseProbabilityAmount;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), increaseProbabilityAmount*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.ExtraRareCostumeProbability = increaseProbabilityAmount;
    }

}
