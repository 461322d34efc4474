namespace mrUI
{
    /// <summary>
    /// Which screen opened the in-game HUD.
    /// </summary>
    public enum DisplayByType
    {
        None,
        mainStart,
        mainNorList,
        resultNext
    }
}
