/*
 * Requirement met once the shop tower's floor-upgrade count reaches amountOfFloorUpgrades; the
 * description gives the current count, then the target.
 */
using UnityEngine;

public class RequirementFloorStarUpgrade : Requirement
{
    public int amountOfFloorUpgrades;

    public override string GetRequirementDescription()
    {
        LocaliseDescription();
        return string.Format(this.localizedDescription, GameManager.instance.shopTowerInstance.GetNumberOfFloorUpgrades(), amountOfFloorUpgrades);
    }

    public override bool CheckIfRequirementCompleted()
    {
        // A target of zero is met at once.
        return GameManager.instance.shopTowerInstance.GetNumberOfFloorUpgrades() >= amountOfFloorUpgrades;
    }
}
