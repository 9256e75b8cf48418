/*
 * Ability that hands maxLife to the game manager's extra-life max-life setter. The same number
 * appears in its description.
 */
using UnityEngine;

public class AbilityMaxLife : Ability
{
    public int maxLife;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), maxLife);
    }

    public override void ExecuteAbility()
    {
        GameManager.SetMaxLifeWithExtraLife(maxLife);
    }

}
