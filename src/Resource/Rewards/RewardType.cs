namespace Resource.Rewards
{
    /// <summary>
    /// The currency a reward pays (stored in the rewards table as 0 and 1).
    /// </summary>
    public enum RewardType
    {
        Clams = 0,
        SharkPoints = 1
    }
}
