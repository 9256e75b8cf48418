/*
 * Ability that adds its fraction to the course manager's extra double-life spawn chance. The
 * description shows the fraction times 100, so 0.15 reads as 15.
 */
using UnityEngine;

public class AbilityDoubleLifeHole : Ability
{
    public float increaseProbabilityAmount;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), increaseProbabilityAmount*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.instance.courseManagerInstance.extraProbabilityOfSpawningDoubleLife += increaseProbabilityAmount;
    }

}
