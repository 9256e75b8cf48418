using UnityEngine;

public class AbilityMissionGivesExtraGem : Ability
{
    public float extraGemMission;

    public override string GetAbilityDescription()
    {
        // Shown as a percent, so 0.25 is displayed as 25.
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), extraGemMission*100);
    }

    public override void ExecuteAbility()
    {
        // Assigns the fraction, then raises the gem ability's own event name.
        GameManager.ExtraMissionGems = extraGemMission;
        EventManager.TriggerEvent(CONSTANTS.A_EXTRA_MISSION_GEM);
    }

}
