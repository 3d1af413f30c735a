namespace KittyRun
{
    /// <summary>
    /// The "game_mode" setting values that GameModeScreen writes.
    /// </summary>
    enum GameMode
    {
        Normal = 0,
        TimeTrial = 1,
        Levels = 2
    }
}
