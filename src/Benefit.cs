/*
 * Base for upgrade benefits, each with a type, a description key, a formatted description and an
 * effect. LocaliseDescription must run before localizedDescription is read, as subclasses do in
 * GetBenefitDescription.
 */
using I2.Loc;
using UnityEngine;

public abstract class Benefit : MonoBehaviour {
	public enum Type{
		SellHatFaster,
		SellHatsMoreExpensive,
		MissionCountdownFaster,
		SpecialTableCountdownFaster,
		AddNewFloor,
		AddNewHat,
        NoBenefitForBasement
    }

	public Benefit.Type benefitType;
	public string benefitDescription;

	protected string localizedDescription;

	public abstract string GetBenefitDescription();

	public abstract void ExecuteBenefit();

	protected void LocaliseDescription(){
		localizedDescription = LocalizationManager.GetTranslation (benefitDescription);
	}

}
