/*
 * Ability that assigns a static extra coin collider size. Its description comes from its own
 * localization key rather than from the ID template.
 */
using I2.Loc;
using UnityEngine;

public class AbilityExtraCoinColliderSize : Ability
{
    public float extraCoinColliderSize;
    public string overrideDescription;

    public override string GetAbilityDescription()
    {
        return LocalizationManager.GetTranslation(overrideDescription);
    }

    public override void ExecuteAbility()
    {
        GameManager.ExtraCoinColliderSize = extraCoinColliderSize;
    }

}
