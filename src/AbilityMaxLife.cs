using UnityEngine;

public class AbilityMaxLife : Ability
{
    public int maxLife;

    public override string GetAbilityDescription()
    {
        // The {0} placeholder takes the life count as it is.
        string description = string.Format(GameManager.instance.abilityManagerInstance.GetAbilityDescriptionForID(abilityID), maxLife);
        return description;
    }

    public override void ExecuteAbility()
    {
        // Goes through the extra-life setter instead of assigning a field directly.
        GameManager.SetMaxLifeWithExtraLife(maxLife);
    }

}
