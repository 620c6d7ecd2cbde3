namespace Resource
{
    /// <summary>
    /// One value handed by LoadingManager to the scene it loads.
    /// </summary>
    public class LoadingData
    {
        private LoadingDataType type;
        private object data;

        public LoadingData(LoadingDataType aType, object aData)
        {
            type = aType;
            data = aData;
        }

        public LoadingDataType Type
        {
            get { return type; }
        }

        public object Data
        {
            get { return data; }
        }
    }
}
