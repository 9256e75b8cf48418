/*
 * Benefit that stores a faster mission countdown fraction statically. Each description request
 * localizes the key again and formats the fraction times 100.
 */
using UnityEngine;

public class BenefitMissionCountdown : Benefit
{
    public float percentageFaster;

    public override string GetBenefitDescription()
    {
        LocaliseDescription();
        return string.Format(localizedDescription, percentageFaster*100);
    }

    public override void ExecuteBenefit()
    {
        GameManager.FasterCountdownForMission = percentageFaster;
    }

}
