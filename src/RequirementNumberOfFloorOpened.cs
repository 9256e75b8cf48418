/*
 * Met once the chosen shop floor has been opened the required number of times; the description
 * also names that floor.
 */
using UnityEngine;

public class RequirementNumberOfFloorOpened : Requirement
{
    public Shop.ShopFloor shopFloor;
    public int numberOfTimesRequiredToBeOpened;

    public override string GetRequirementDescription()
    {
        LocaliseDescription();
        // {0} is the name of shopFloor, {1} counts its opens; {2} is the target.
        return string.Format(localizedDescription, GameManager.instance.shopTowerInstance.shopFloor[(int)shopFloor].floorName, GameManager.instance.shopTowerInstance.GetNumberOfTimesFloorOpened(shopFloor), numberOfTimesRequiredToBeOpened);
    }

    public override bool CheckIfRequirementCompleted()
    {
        return GameManager.instance.shopTowerInstance.GetNumberOfTimesFloorOpened(shopFloor) >= numberOfTimesRequiredToBeOpened;
    }
}
