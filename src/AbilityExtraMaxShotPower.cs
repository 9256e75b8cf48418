/*
 * Ability that assigns a static extra max shot power fraction, replacing any earlier value. The
 * description formats the fraction as a percentage.
 */
using UnityEngine;

public class AbilityExtraMaxShotPower : Ability
{
    public float extraMaxShotPower;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), extraMaxShotPower*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.ExtraMaxShotPower = extraMaxShotPower;
    }

}
