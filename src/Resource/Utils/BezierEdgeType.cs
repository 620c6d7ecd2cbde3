namespace Resource.Utils
{
    /// <summary>
    /// One end of a <see cref="BezierSpline"/>.
    /// </summary>
    public enum BezierEdgeType
    {
        Start,
        End
    }
}
