using UnityEngine;

namespace Resource.Properties
{
    /// <summary>
    /// Marks a string field as the path of an asset (for Resources: relative to a Resources folder, without extension).
    /// </summary>
    public class AssetPathAttribute : PropertyAttribute
    {
        private AssetType assetType;

        private SystemType systemType;

        public AssetType AssetType
        {
            get { return assetType; }
        }

        public SystemType SystemType
        {
            get { return systemType; }
        }

        public AssetPathAttribute(AssetType aAssetType, SystemType aSystemType)
        {
            assetType = aAssetType;
            systemType = aSystemType;
        }
    }
}
