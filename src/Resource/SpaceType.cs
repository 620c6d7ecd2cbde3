namespace Resource
{
    /// <summary>
    /// The space a position is given in.
    /// </summary>
    public enum SpaceType
    {
        World
    }
}
