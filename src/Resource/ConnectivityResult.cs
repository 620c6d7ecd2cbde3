namespace Resource
{
    /// <summary>
    /// The result of one connection test.
    /// </summary>
    public class ConnectivityResult : IConnectivityResult
    {
        private bool error;

        public ConnectivityResult(bool aError)
        {
            error = aError;
        }

        public bool Error
        {
            get { return error; }
        }
    }
}
