namespace Resource.Properties
{
    /// <summary>
    /// Where an asset path of an <see cref="AssetPathAttribute"/> is looked up.
    /// </summary>
    public enum AssetType
    {
        Resource
    }
}
