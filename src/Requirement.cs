/*
 * Base for progress conditions that fill a localized template and test a completion threshold.
 */
using I2.Loc;
using UnityEngine;

public abstract class Requirement : MonoBehaviour
{
    public string requirementDescription;
    protected string localizedDescription;

    public abstract string GetRequirementDescription();

    public abstract bool CheckIfRequirementCompleted();

    /// <summary>
    /// Subclasses call this first so the cached text follows the current language.
    /// </summary>
    protected void LocaliseDescription()
    {
        localizedDescription = LocalizationManager.GetTranslation(requirementDescription);
    }
}
