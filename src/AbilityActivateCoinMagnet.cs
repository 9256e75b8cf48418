/*
 * Ability that turns on the player's coin magnet with its radius. The same radius is inserted into
 * the ID's description template.
 */
using UnityEngine;

public class AbilityActivateCoinMagnet : Ability
{
    public float radius;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), radius);
    }

    public override void ExecuteAbility()
    {
        GameManager.instance.playerInstance.ActivateCoinMagnet(radius);
    }

}
