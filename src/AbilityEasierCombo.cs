/*
 * Ability that multiplies the static max combo timer by one plus its fraction, so 0.2 turns 5 into
 * 6. Its description comes from its own localization key.
 */
using I2.Loc;
using UnityEngine;

public class AbilityEasierCombo : Ability
{
    public float extraComboTimer;
    public string overrideDescription;

    public override string GetAbilityDescription()
    {
        return LocalizationManager.GetTranslation(overrideDescription);
    }

    public override void ExecuteAbility()
    {
        GameManager.MaxComboTimer *= ( 1 + extraComboTimer);
    }

}
