/*
 * Ability that sets the static extra coin probability to its fraction, replacing rather than
 * adding. The description template displays the fraction times 100.
 */
using UnityEngine;

public class AbilityIncreaseCoinAppearing : Ability
{
    public float extraCoinProbability;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), extraCoinProbability*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.ExtraCoinProbability = extraCoinProbability;
    }

}
