/*
 * Names the tutorial stages as a nested enum, with Completed as its final value.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Tutorial : MonoBehaviour
{
    public enum State
    {
        GameplayMechanic,
        GameplayObjective,
        HaveNotFoundAHat,
        SellHatsTutorial,
        UpgradeHatsTutorial,
        MetaFlowTutorial,
        Completed
    }
}
