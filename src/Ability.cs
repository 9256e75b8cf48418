/*
 * Base for the game's abilities. Each subclass carries an ID and builds a display string from a
 * localized template. Executing it applies its effect by writing into shared game state.
 */
using I2.Loc;
using UnityEngine;

public abstract class Ability : MonoBehaviour
{
    public enum ID{
        Ability00,
        Ability01,
        Ability02,
        Ability03,
        Ability04,
        Ability05,
        Ability06,
        Ability07,
        Ability08,
        Ability09,
        Ability10,
        Ability11,
        Ability12,
        Ability13,
        Ability14,
        Ability15,
        Ability16,
        Ability17,
        Ability18,
        Ability19,
        Ability20
    }
    public Ability.ID abilityID;

    public abstract string GetAbilityDescription();
    public abstract void ExecuteAbility();
}
