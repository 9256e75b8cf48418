/*
 * Holds only the character identifier enum. Each ID's numeric value is used by CharacterManager as
 * an index into its character lists and as the stored main-character preference, so the members
 * must stay in the same order as those lists.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public enum ID
    {
        /// <summary>
        /// CharacterBall01 has value 0: loading forces it unlocked, and the gacha pool,
        /// GetAnyRandomCharacter and UnlockAllCharacters all start at index 1 and so skip it.
        /// </summary>
        CharacterBall01,
        CharacterBall02,
        CharacterBall03,
        CharacterBall04,
        CharacterBall05,
        CharacterBall06,
        CharacterBall07,
        CharacterBall08,
        CharacterBall09,
        CharacterBall10,
        CharacterBall11,
        CharacterBall12,
        CharacterBall13,
        CharacterBall14,
        CharacterBall15,
        CharacterBall16,
        CharacterBall17,
        CharacterBall18,
        CharacterBall19,
        CharacterBall20,
        CharacterBall21,
        CharacterBall22,
        CharacterBall23,
        CharacterBall24,
        CharacterBall25,
        CharacterBall26,
        CharacterBall27,
        CharacterBall28,
        CharacterBall29,
        CharacterBall30,
        CharacterBall31,
        CharacterBall32,
        CharacterBall33,
        CharacterBall34,
        CharacterBall35,
        CharacterBall36,
        CharacterBall37,
        CharacterBall38,
        CharacterBall39,
        CharacterBall40,
        CharacterBall41,
        CharacterBall42,
        CharacterBall43,
        CharacterBall44,
        CharacterBall45,
        CharacterBall46,
        CharacterBall47,
        CharacterBall48,
        CharacterBall49,
        /// <summary>
        /// CharacterBall50 has value 49; casting an int outside 0 to 49 to this enum yields an
        /// unnamed value rather than an error.
        /// </summary>
        CharacterBall50
    }
}
