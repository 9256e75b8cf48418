/*
 * Ability that adds its fraction to the course manager's costumeProbability. BallTargetSpawner
 * compares that value against a roll between 0 and 1 when deciding on costumes.
 */
using UnityEngine;

public class AbilityIncreaseRare : Ability
{
    public float increaseProbabilityAmount;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), increaseProbabilityAmount*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.instance.courseManagerInstance.costumeProbability += increaseProbabilityAmount;
    }

}
