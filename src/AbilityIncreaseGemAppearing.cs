/*
 * Ability that sets the static extra gem probability to its fraction, replacing rather than
 * adding. The description template displays the fraction times 100.
 */
using UnityEngine;

public class AbilityIncreaseGemAppearing : Ability
{
    public float extraGemProbability;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), extraGemProbability*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.ExtraGemProbability = extraGemProbability;
    }

}
