namespace Resource.Plugins
{
    /// <summary>
    /// The player's answer to the push notification sign-up: None until asked and answered.
    /// </summary>
    public enum RegistrationStatus
    {
        None,
        Accepted,
        Declined
    }
}
