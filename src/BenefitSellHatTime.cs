using UnityEngine;

public class BenefitSellHatTime : Benefit
{
    /// <summary>
    /// The share of the floor's base selling time that selling takes, so 0.8 sells in 80% of it.
    /// </summary>
    public float percentageTime;

    public override string GetBenefitDescription()
    {
        LocaliseDescription();
        // Shown as the percent saved, so 0.8 is displayed as 20.
        return string.Format(localizedDescription, Mathf.RoundToInt((1 - percentageTime) * 100));
    }

    public override void ExecuteBenefit()
    {
    }
}
