/*
 * What a GameProduct grants; AdRemoval is registered as non-consumable.
 */
namespace Resource
{
    public enum GameProductType
    {
        Clams,
        SharkPoints,
        AdRemoval
    }
}
