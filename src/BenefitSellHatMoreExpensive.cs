/*
 * Benefit that only describes its percentage, formatted times 100. Executing it leaves all game
 * state unchanged.
 */
using UnityEngine;

public class BenefitSellHatMoreExpensive : Benefit
{
    public float percentageMoreExpensive;

    public override string GetBenefitDescription()
    {
        LocaliseDescription();
        return string.Format(localizedDescription, percentageMoreExpensive * 100);
    }

    public override void ExecuteBenefit()
    {
    }
}
