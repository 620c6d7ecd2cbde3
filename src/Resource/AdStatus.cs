namespace Resource
{
    /// <summary>
    /// Whether the player still sees ads; Disabled once ad removal is bought.
    /// </summary>
    public enum AdStatus
    {
        Enabled,
        Disabled
    }
}
