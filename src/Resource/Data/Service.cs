namespace Resource.Data
{
    /// <summary>
    /// Where the player's data is kept besides the device: nowhere chosen yet, the device only, or
    /// linked to Google Play (and the game server).
    /// </summary>
    public enum Service
    {
        None,
        Device,
        GooglePlay
    }
}
