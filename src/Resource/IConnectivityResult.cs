namespace Resource
{
    /// <summary>
    /// The outcome of an InternetConnectivityManager test.
    /// </summary>
    public interface IConnectivityResult
    {
        bool Error { get; }
    }
}
