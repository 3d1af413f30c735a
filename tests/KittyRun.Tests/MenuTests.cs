/*
 * Walks the game's menu screens by holding keys for whole frames through GameDriver, then reads
 * back the current screen, its mCurrentOption and the settings dictionary by reflection. Every
 * test runs on the same game instance, so each test opens its own starting screen with Open rather
 * than relying on where an earlier test left off, and a test that changes shared settings sets
 * them back. The trial and purchase checks depend on GamerServices being offline here: the profile
 * is local and never on Live, IsTrialMode stays true unless Paid turns it off, and no profile may
 * buy.
 */
using KittyRun.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace KittyRun.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartSignsInTheMainControllerAndTheTrialScreenFollows()
        {
            GameDriver.Run(game =>
            {
                game.Open("start_screen");
                // F1 acts as the first controller's Start here; ShowSignIn signs the local profile
                // in on PlayerIndex.One, so main_controller becomes 0 and the signed-in profile is
                // not on Live.
                game.Press(Keys.F1);

                Assert.IsType<TrialScreen>(game.Screen());
                Assert.Equal(0, game.Settings()["main_controller"]);
                Assert.Equal(PlayerIndex.One, MenuScreen.gamer.PlayerIndex);
                Assert.False(MenuScreen.gamer.IsSignedInToLive);
            });
        }

        [Fact]
        public void StartOnAControllerWithNoProfileSignedInStaysOnTheStartScreen()
        {
            GameDriver.Run(game =>
            {
                game.Open("start_screen");
                // Player two's Start: the one local profile is signed in on player one.
                game.Press(Keys.F5);

                Assert.IsType<StartMenuScreen>(game.Screen());
                Assert.Equal(1, game.Settings()["main_controller"]);
                // The refused Start still moved main_controller to 1, so it is set back to 0
                // because later tests share this game and expect player one to be the main
                // controller.
                game.Settings()["main_controller"] = 0;
            });
        }

        [Fact]
        public void TrialMenuLeadsToTheBuyScreenWhichSellsNothing()
        {
            GameDriver.Run(game =>
            {
                game.Open("start_screen");
                game.Press(Keys.F1);
                game.Press(Keys.RightControl);
                Assert.IsType<MainMenuScreen>(game.Screen());

                // In the trial main menu, entry 2 leads to the buy screen.
                game.Choose(2);
                game.Press(Keys.F1);
                Assert.IsType<BuyGameScreen>(game.Screen());

                // A local profile may not buy: only the exit entry can be chosen.
                game.Press(Keys.Up);
                Assert.Equal(1, GameDriver.Field<int>(game.Screen(), "mCurrentOption"));
                // IsTrialMode is still true, because ShowMarketplace buys nothing and only
                // SimulateTrialMode can change it.
                Assert.True(Guide.IsTrialMode);

                game.Press(Keys.RightShift);
                Assert.IsType<MainMenuScreen>(game.Screen());
            });
        }

        [Fact]
        public void TrialExitLeadsToTheBuyScreenWhoseSecondEntryQuits()
        {
            GameDriver.Run(game =>
            {
                game.Open("main_menu_screen");
                // Entry 3 of the trial main menu is its exit, which goes through the buy screen
                // instead of quitting at once.
                game.Choose(3);
                game.Press(Keys.F1);
                Assert.IsType<BuyGameScreen>(game.Screen());

                game.Choose(1);
                // Quits holds F1 for one frame, reads KittyRunGame.mQuit and then clears it, so
                // the shared game keeps running for later tests.
                Assert.True(game.Quits(Keys.F1));
            });
        }

        [Fact]
        public void MainMenuLoadsTheLapTimesOnceAndOpensPlayInstructionsAndExit()
        {
            GameDriver.Run(game =>
            {
                GameDriver.Paid(() =>
                {
                    // Paid has just reset the boards; this score is written to the save file and
                    // the boards are reset again, so "saved" can only show up again if the menu
                    // reads the file.
                    ScoreBoardManager.mScoreBoards[1].AddScore("saved", 42);
                    ScoreBoardManager.FileIO("save", game.Settings());
                    ScoreBoardManager.Initalize();

                    MainMenuScreen menu = (MainMenuScreen)GameDriver.Field<System.Collections.Generic.Dictionary<string, MenuScreen>>(game.Menus(), "mMenuScreens")["main_menu_screen"];
                    // The change goes onto the instance held in mMenuScreens, because that is the
                    // object Open shows; with SaveGameOpen false, this opening of the menu reads
                    // the lap times.
                    GameDriver.Set(menu, "SaveGameOpen", false);
                    game.Open("main_menu_screen");
                    Assert.Equal("saved", ScoreBoardManager.mScoreBoards[1].GetScores()[0].Name);

                    // Coming back to the menu does not read the file again.
                    ScoreBoardManager.Initalize();
                    game.Choose(1);
                    game.Press(Keys.F1);
                    Assert.IsType<InstructionsScreen>(game.Screen());
                    game.Press(Keys.Right);
                    // From 0, Right gives 1; the two Lefts then give 0 and wrap to 2, the last of
                    // three entries.
                    Assert.Equal(1, GameDriver.Field<int>(game.Screen(), "mCurrentOption"));
                    game.Press(Keys.Left);
                    game.Press(Keys.Left);
                    Assert.Equal(2, GameDriver.Field<int>(game.Screen(), "mCurrentOption"));
                    game.Press(Keys.F2);
                    Assert.IsType<MainMenuScreen>(game.Screen());
                    // The boards were reset before coming back and the menu did not read the file
                    // again, so the top name is no longer "saved".
                    Assert.NotEqual("saved", ScoreBoardManager.mScoreBoards[1].GetScores()[0].Name);

                    game.Choose(0);
                    game.Press(Keys.F1);
                    Assert.IsType<GameModeScreen>(game.Screen());
                    game.Press(Keys.F2);
                    Assert.IsType<MainMenuScreen>(game.Screen());

                    // The paid menu has three entries; the third quits.
                    game.Choose(2);
                    // Afterwards Paid turns trial mode back on and deletes the save file, so no
                    // other test sees this run's lap times.
                    Assert.True(game.Quits(Keys.F1));
                });
            });
        }

        /// <summary>
        /// Each row pairs a game mode entry with the game_mode value it writes and the screen that
        /// follows: 0 is Normal and leads to multi-level select, 1 is TimeTrial and leads to level
        /// select, 2 is Levels and leads to the story start.
        /// </summary>
        [Theory]
        [InlineData(0, 0, typeof(MultiLevelSelectScreen))]
        [InlineData(1, 1, typeof(LevelSelectScreen))]
        [InlineData(2, 2, typeof(StoryStartScreen))]
        public void GameModeSetsTheModeAndOpensItsNextScreen(int option, int mode, System.Type next)
        {
            GameDriver.Run(game =>
            {
                game.Open("game_mode_screen");
                // lives and story_iteration are given values that the story entry must overwrite,
                // so the checks below show that it resets them to 3 and 0.
                game.Settings()["lives"] = 0;
                game.Settings()["story_iteration"] = 1;
                game.Choose(option);
                game.Press(Keys.RightControl);

                Assert.IsType(next, game.Screen());
                Assert.Equal(mode, game.Settings()["game_mode"]);
                if (mode == 2)
                {
                    Assert.Equal(3, game.Settings()["lives"]);
                    Assert.Equal(0, game.Settings()["story_iteration"]);
                }
            });
        }

        [Fact]
        public void StartInPlayPausesTheMusicAndTheSecondEntryQuitsToGameMode()
        {
            GameDriver.Run(game =>
            {
                // Time trial on level 0 with player_1 on controller 0; opening start_game hides
                // the menus and starts the level, and 30 frames let it get under way.
                game.Settings()["game_mode"] = 1;
                game.Settings()["level"] = 0;
                game.Settings()["player_1"] = 0;
                game.Open("start_game");
                game.Frames(30);
                Assert.False(game.Menus().Show);

                game.Press(Keys.F1);
                Assert.True(game.Menus().Show);
                Assert.IsType<PauseScreen>(game.Screen());
                // Pausing the game pauses MediaPlayer too, and resuming below must restart it.
                Assert.Equal(MediaState.Paused, MediaPlayer.State);

                // The first entry resumes play and the music.
                game.Press(Keys.RightControl);
                Assert.False(game.Menus().Show);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                game.Press(Keys.F1);
                // Up moves the selection from the resume entry to the second entry, which leaves
                // play for the game mode screen.
                game.Press(Keys.Up);
                game.Press(Keys.RightControl);
                Assert.True(game.Menus().Show);
                Assert.IsType<GameModeScreen>(game.Screen());
            });
        }
    
        [Fact]
        public void EscapeEndsTheProgramFromAnyScreen()
        {
            GameDriver.Run(game =>
            {
                game.Open("instructions_screen");
                bool exiting = false;
                // The handler stays attached to the shared game after this test; it only sets a
                // local flag.
                game.Exiting += (sender, e) => exiting = true;

                GameDriver.Hold(Keys.Escape);
                game.Frames(1);
                GameDriver.Hold();

                Assert.True(exiting);
            });
        }
    }
}
