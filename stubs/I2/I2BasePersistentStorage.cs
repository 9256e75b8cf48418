// Stand-in for I2 Localization's I2BasePersistentStorage (I2.Loc), the base of src's
// I2CustomPersistentStorage, which adds nothing: the chosen language is kept by LocalizationManager.
namespace I2.Loc
{
    public class I2BasePersistentStorage
    {
    }
}
