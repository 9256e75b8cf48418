/*
 * Ability that stores an extra mission coin fraction statically and shows it times 100 in its
 * description.
 */
using UnityEngine;

public class AbilityMissionGivesExtraCoin : Ability
{
    public float extraCoinMission;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), extraCoinMission*100);
    }

    public override void ExecuteAbility()
    {
        GameManager.ExtraMissionCoins = extraCoinMission;
        // Fired after the assignment, so listeners of the extra mission reward event already see
        // the new value.
        EventManager.TriggerEvent(CONSTANTS.A_EXTRA_MISSION_REWARD);
    }

}
