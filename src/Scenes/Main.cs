namespace KittyRun.Scenes.Main
{
    /// <summary>
    /// Song numbers handed to AudioManager.SetSong, in the order of AudioManager's song list.
    /// </summary>
    static class MusicSong
    {
        public const int Jungle = 4;
    }

    /// <summary>
    /// The controller slots that players 1 and 2 are given.
    /// </summary>
    enum ControllerMode
    {
        Player1 = 0,
        Player2 = 1
    }

    /// <summary>
    /// The "show_menus" codes a level writes when its round ends; KittyRunGame.Update opens the
    /// matching screen.
    /// </summary>
    enum LevelMode
    {
        Acquire = 0,
        TimeTrial = 1,
        TimeTrialTimeout = 5,
        StoryGameOver = 7
    }
}
