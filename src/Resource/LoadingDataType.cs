namespace Resource
{
    /// <summary>
    /// What a piece of LoadingData tells the loaded scene: the menu to show, the cinematic to play
    /// or the level it concerns.
    /// </summary>
    public enum LoadingDataType
    {
        Menu,
        Cinematic,
        Level
    }
}
