/*
 * Benefit that assigns a faster special table countdown fraction statically. Each description call
 * localizes the key again and formats the fraction times 100.
 */
using UnityEngine;

public class BenefitSpecialTable : Benefit
{
    public float percentageFaster;

    public override string GetBenefitDescription()
    {
        LocaliseDescription();
        return string.Format(localizedDescription, percentageFaster*100);
    }

    public override void ExecuteBenefit()
    {
        GameManager.FasterCountdownForSpecialTable = percentageFaster;
    }
}
