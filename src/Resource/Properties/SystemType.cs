namespace Resource.Properties
{
    /// <summary>
    /// The kind of asset an <see cref="AssetPathAttribute"/> path points to.
    /// </summary>
    public enum SystemType
    {
        GameObject
    }
}
