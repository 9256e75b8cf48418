/*
 * Ability that adds extraCoin to a static coin-ball bonus. Because it adds rather than assigns,
 * executing it twice stacks the bonus.
 */
using UnityEngine;

public class AbilityCoinBallExtraCoin : Ability
{
    public int extraCoin;

    public override string GetAbilityDescription()
    {
        return string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), extraCoin);
    }

    public override void ExecuteAbility()
    {
        GameManager.CoinBallExtraCoin += extraCoin;
    }

}
