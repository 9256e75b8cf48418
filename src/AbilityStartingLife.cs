/*
 * Ability that applies one integer to both starting life and max life, through the game manager's
 * extra-life setters and in that order. Its description displays the number.
 */
using UnityEngine;

public class AbilityStartingLife : Ability
{
    public int startingLife;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), startingLife);
    }

    public override void ExecuteAbility()
    {
        GameManager.SetStartingLifeWithExtraLife(startingLife);
        GameManager.SetMaxLifeWithExtraLife(startingLife);
    }

}
