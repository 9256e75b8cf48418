/// <summary>
/// Requirement met once CostumeManager's static unlocked-costume count reaches
/// numberOfRequiredUnlockedHats; the description shows that count, then the target.
/// </summary>
public class RequirementNumberOfUnlockedHats : Requirement
{
    public int numberOfRequiredUnlockedHats;

    public override string GetRequirementDescription()
    {
        LocaliseDescription();
        return string.Format(localizedDescription, CostumeManager.NumberOfUnlockedCostume, numberOfRequiredUnlockedHats);
    }

    public override bool CheckIfRequirementCompleted()
    {
        return CostumeManager.NumberOfUnlockedCostume >= numberOfRequiredUnlockedHats;
    }
}
