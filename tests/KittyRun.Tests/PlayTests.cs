/*
 * Plays levels of the one shared game. Some tests reach a level through the menus as a player
 * would, while others write game_mode, level, the player slots and lives into the settings and
 * open start_game through StartLevel. Inside a level, Reach puts player one's body on a target
 * pawn every frame until a condition holds or 600 frames pass, so coins, goals and spikes take
 * effect without any steering. Rounds are ended early by writing the level's mGameTimer, and the
 * results are checked through scores, lives, timers, the current screen, the current song and
 * pixels read back from render targets. Tests that save lap times run inside Paid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KittyRun.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace KittyRun.Tests
{
    public class PlayTests
    {
        [Fact]
        public void MultiplayerRunsFromLevelSelectThroughPlayToTheResults()
        {
            GameDriver.Run(game =>
            {
                game.Open("game_mode_screen");
                // Entry 0 of the game mode screen is Normal, which leads to multiplayer level
                // select.
                game.Choose(0);
                game.Press(Keys.RightControl);
                Assert.IsType<MultiLevelSelectScreen>(game.Screen());

                game.Choose(0);
                // Right moves the choice from the first level to level 1, which is the value the
                // level setting then holds.
                game.Press(Keys.Right);
                game.Press(Keys.RightControl);
                Assert.IsType<PlayerSelectionScreen>(game.Screen());
                Assert.Equal(1, game.Settings()["level"]);

                // Players one to three join; one takes the kitty, which two and three then cannot
                // take (both confirm with Q). Three steps to the bunny with its own Down key.
                game.Press(Keys.F1);
                game.Press(Keys.F5);
                game.Press(Keys.F9);
                game.Press(Keys.RightControl);
                game.Press(Keys.Q);
                // Slot 1, player two, is still unselected because its first confirm fell on the
                // kitty that player one already holds.
                Assert.False(GameDriver.Field<bool[]>(game.Screen(), "mPlayersSelected")[1]);
                game.Press(Keys.S);
                game.Press(Keys.Q);
                game.Press(Keys.K);
                game.Press(Keys.K);
                game.Press(Keys.Q);

                Assert.False(game.Menus().Show);
                Assert.IsType<Ice1Level>(game.Level());
                // The three players who joined end up with profiles 0, 1 and 2.
                Assert.Equal(new[] { 0, 1, 2 }, GameLogic.Players.Select(p => p.Profile).ToArray());

                // The round ends when the level's clock runs out.
                GameDriver.Set(game.Level(), "mGameTimer", 0.2f);
                // The clock is left nearly empty, so the round ends well inside the 100-frame
                // limit and the results screen opens.
                game.PlayUntilMenu(100);
                Assert.IsType<MultiScoresScreen>(game.Screen());

                // The results are drawn over their backgrounds, not washed out to white.
                RenderTarget2D display = GameDriver.Field<RenderTarget2D>(game.Menus(), "mMenuDisplay");
                Color[] pixels = new Color[display.Width * display.Height];
                display.GetData(pixels);
                // The sample is the middle column at 97% of the height; with a height of 720 that
                // is row 720 * 97 / 100 = 698 by integer division, so the index is Width * 698 +
                // Width / 2. A green value under 200 shows that this pixel is not near white.
                Assert.True(pixels[display.Width * (display.Height * 97 / 100) + display.Width / 2].G < 200);

                game.Press(Keys.RightControl);
                // Confirming the results returns to the game mode screen.
                Assert.IsType<GameModeScreen>(game.Screen());
            });
        }
    
        /// <summary>
        /// Moves player one onto the pawn each frame, as a player swap moves pawns, until the
        /// condition holds.
        /// </summary>
        static void Reach(KittyRunGame game, Func<Pawn> target, Func<bool> done)
        {
            // target is called anew on every pass, so it can follow the pawns of a level that has
            // just changed. If done is still false after 600 frames, the assert below fails the
            // test.
            for (int i = 0; i < 600 && !done(); i++)
            {
                // mPlayer0 is read again every frame because the level in play can change between
                // frames; its position is set before the frame so the update sees player one on
                // the target.
                PlayerPawn player = GameDriver.Field<PlayerPawn>(game.Level(), "mPlayer0");
                player.mBodyGeometry.SetPosition(target().mBodyGeometry.Position);
                game.RunOneFrame();
            }
            Assert.True(done());
        }

        /// <summary>
        /// Slots below the player count get controllers 0, 1, ... in order and the rest get -1:
        /// with 4 players every slot is filled, and with the default of 1 only player_1 is set, to
        /// 0. Lives start at 3, and five frames let the level settle.
        /// </summary>
        static void StartLevel(KittyRunGame game, int mode, int level, int players = 1)
        {
            game.Settings()["game_mode"] = mode;
            game.Settings()["level"] = level;
            for (int i = 0; i < 4; i++)
                game.Settings()["player_" + (i + 1)] = i < players ? i : -1;
            game.Settings()["lives"] = 3;
            game.Open("start_game");
            game.Frames(5);
        }

        [Fact]
        public void MultiplayerLevelsPlaceEveryPlayerAndPowerUpInside()
        {
            GameDriver.Run(game =>
            {
                // The second ice level's side walls end at 285 and begin at 2699.
                StartLevel(game, 0, 3, 4);
                Assert.Equal(4, GameLogic.Players.Count);
                // Every player's X position must fall between the two walls, 285 and 2699
                // included.
                Assert.All(GameLogic.Players, p => Assert.InRange(p.mBodyGeometry.Position.X, 285f, 2699f));

                // Level 2 with one player: its pawn list must hold all eight power-ups.
                StartLevel(game, 0, 2);
                Assert.Equal(8, game.Pawns().OfType<PowerUpPawn>().Count());
            });
        }

        [Fact]
        public void APawnPressedFromAboveAndBelowKeepsANumericContactNormal()
        {
            GameDriver.Run(game =>
            {
                // A bunny just into the floor of the first jungle level, a kitty just onto its
                // head: the two pushes cancel.
                ResourceLibrary resources = GameDriver.Field<ResourceLibrary>(game, "mResources");
                // The level is built here instead of through the menus; Reset takes only these two
                // pawns, and GenerateCollisions runs the contact step alone, without a full frame.
                Level level = new Jungle1Level();
                PlayerPawn below = new BunnyPawn(new Vector2(1300, 1665.001f), resources);
                level.Reset(new List<Pawn> { below, new KittyPawn(new Vector2(1300, 1601.002f), resources) });
                level.GenerateCollisions();
                // The two pushes cancel to a zero sum, yet both axes of the averaged normal must
                // still be numbers and not NaN.
                Assert.False(float.IsNaN(below.mAverageCollisionNormal.X) || float.IsNaN(below.mAverageCollisionNormal.Y));
            });
        }

        [Fact]
        public void CoinsAndTheGoalScoreAndADeathCostsPointsTimeAndALife()
        {
            GameDriver.Run(game =>
            {
                StartLevel(game, 0, 0);
                PlayerPawn player = GameLogic.Players[0];
                // Lives are set to 3 so that the spikes' cost shows as a drop from 3 to 2.
                player.Lives = 3;

                CoinPawn coin = game.Pawns().OfType<CoinPawn>().First();
                // The coin gives 12 points; reaching 612 at the goal means the goal added 600.
                Reach(game, () => coin, () => player.Score == 12);
                GoalPawn goal = game.Pawns().OfType<GoalPawn>().First();
                Reach(game, () => goal, () => player.Score == 612);

                float timer = player.Timer;
                SpikesPawn spikes = game.Pawns().OfType<SpikesPawn>().First();
                Reach(game, () => spikes, () => player.Lives == 2);
                // The death takes 612 - 562 = 50 points and adds at least 15000 to the timer.
                Assert.Equal(562, player.Score);
                Assert.True(player.Timer >= timer + 15000);

                // The dying pet fades: with its alpha under 0.4 and drawn over black, no channel of
                // its light placeholder colour reaches half brightness.
                for (int i = 0; i < 10 && GameDriver.Field<float>(player, "mAlpha") > 0.4f; i++)
                    game.RunOneFrame();
                // Up to ten frames run until mAlpha is 0.4 or lower; it must then lie between 0.1
                // and 0.4, faded but not gone.
                Assert.InRange(GameDriver.Field<float>(player, "mAlpha"), 0.1f, 0.4f);
                Camera camera = GameDriver.Field<Camera>(GameDriver.Field<World>(game, "mWorld"), "mCamera");
                // Centring the camera on the player puts the pet in the middle of the target drawn
                // below.
                GameDriver.Set(camera, "mPosition", player.mBodyGeometry.Position);
                GraphicsDevice device = game.GraphicsDevice;
                using RenderTarget2D target = new RenderTarget2D(device, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                using SpriteBatch batch = new SpriteBatch(device);
                // AlphaBlend maps to non-premultiplied blending, so over black each channel is
                // scaled by alpha: 255 at alpha 0.4 gives about 102, which is under 128.
                batch.Begin(SpriteBlendMode.AlphaBlend);
                player.Draw(batch, 1f, camera, GameDriver.Field<ResourceLibrary>(game, "mResources"));
                batch.End();
                device.SetRenderTarget(null);
                Color[] pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
                // Some red shows that the pet was drawn at all; the next line shows that it was
                // drawn faded.
                Assert.Contains(pixels, c => c.R > 0);
                Assert.DoesNotContain(pixels, c => c.R >= 128 || c.G >= 128 || c.B >= 128);
            });
        }

        [Fact]
        public void TimeAttackRunsTheCoinPathAndPutsTheTimeInThatLevelsTable()
        {
            GameDriver.Run(game =>
            {
                GameDriver.Paid(() =>
                {
                    game.Open("start_screen");
                    // F1 signs in the local profile, whose Gamertag is the OS user name that the
                    // lap time is later saved under.
                    game.Press(Keys.F1);
                    game.Open("game_mode_screen");
                    game.Choose(1);
                    game.Press(Keys.RightControl);
                    Assert.IsType<LevelSelectScreen>(game.Screen());

                    // Entry 2 of level select is the second jungle level.
                    game.Choose(2);
                    game.Press(Keys.RightControl);
                    Assert.IsType<SinglePlayerSelectionScreen>(game.Screen());
                    // Right moves the choice of pet to the dog before confirming.
                    game.Press(Keys.Right);
                    game.Press(Keys.RightControl);
                    Assert.False(game.Menus().Show);
                    Assert.IsType<Jungle2Level>(game.Level());
                    Assert.IsType<DogPawn>(GameLogic.Players[0]);

                    // Taking the path's last coin ends the run.
                    game.Press(Keys.Right);
                    // mPathTarget is read again every frame, so player one follows the target as
                    // it changes along the path, until the menus show.
                    Reach(game, () => GameDriver.Field<CoinPawn>(game.Level(), "mPathTarget"), () => game.Menus().Show);
                    game.PlayUntilMenu(10);
                    Assert.IsType<SingleScoresScreen>(game.Screen());

                    // Board 2 holds this level's times; the best entry must carry the OS user name
                    // and the run's Timer rounded to an int, so a timer of 12345.6 is stored as
                    // 12346.
                    GameScore best = ScoreBoardManager.mScoreBoards[2].GetScores()[0];
                    Assert.Equal(Environment.UserName, best.Name);
                    Assert.Equal((int)Math.Round(GameLogic.Players[0].Timer), best.Score);
                    // The save file in the test home folder now names the user, which shows the
                    // table was written to disk.
                    Assert.Contains(Environment.UserName, File.ReadAllText(GameDriver.SaveFile));

                    game.Press(Keys.RightControl);
                    Assert.IsType<HighScoresScreen>(game.Screen());
                    game.Press(Keys.F2);
                    Assert.IsType<LevelSelectScreen>(game.Screen());
                });
            });
        }

        [Fact]
        public void ATimeAttackRunThatTimesOutReturnsToGameMode()
        {
            GameDriver.Run(game =>
            {
                StartLevel(game, 1, 3);
                // Mode 1 on level 3 starts with more than 600 on the clock; cutting it to 0.1
                // makes the run time out, and a timeout leads back to game mode instead of the
                // scores.
                Assert.True(GameDriver.Field<float>(game.Level(), "mGameTimer") > 600);
                GameDriver.Set(game.Level(), "mGameTimer", 0.1f);
                game.PlayUntilMenu(100);
                Assert.IsType<GameModeScreen>(game.Screen());
            });
        }

        [Fact]
        public void LapTimeTablesOpenFromTheLevelSelectsScoresBox()
        {
            GameDriver.Run(game =>
            {
                // Mode 1 is set before the level select opens, as it would be after choosing time
                // trial.
                game.Settings()["game_mode"] = 1;
                game.Open("level_select_screen");
                // Entry 4 comes after the levels; Right and then confirm open its lap time table
                // and set score_board to 4.
                game.Choose(4);
                game.Press(Keys.Right);
                game.Press(Keys.RightControl);

                Assert.IsType<HighScoresScreen>(game.Screen());
                Assert.Equal(4, game.Settings()["score_board"]);
                game.Press(Keys.F2);
                Assert.IsType<LevelSelectScreen>(game.Screen());
            });
        }

        [Fact]
        public void StoryRunsTheFiveLevelsTwiceToTheEnd()
        {
            GameDriver.Run(game =>
            {
                game.Open("game_mode_screen");
                game.Choose(2);
                game.Press(Keys.RightControl);
                Assert.IsType<StoryStartScreen>(game.Screen());
                game.Press(Keys.RightControl);
                Assert.IsType<SinglePlayerSelectionScreen>(game.Screen());
                game.Press(Keys.RightControl);
                Assert.False(game.Menus().Show);

                // order is the story's level sequence and songs is the song number for each level;
                // the first, 4, is MusicSong.Jungle for the first jungle level.
                Type[] order = { typeof(Jungle1Level), typeof(Ice1Level), typeof(Jungle2Level), typeof(Ice2Level), typeof(Game1Level) };
                int[] songs = { 4, 1, 5, 3, 6 };
                for (int round = 0; round < 2; round++)
                {
                    for (int level = 0; level < 5; level++)
                    {
                        Assert.IsType(order[level], game.Level());
                        // story_iteration counts rounds from 0, and the lives setting must match
                        // player one's lives at the start of each level.
                        Assert.Equal(round, game.Settings()["story_iteration"]);
                        // Lives carry over from level to level. The second round's ghost hunts
                        // player one; game over has its own test, so it is taken out here.
                        Assert.Equal(game.Settings()["lives"], GameLogic.Players[0].Lives);
                        // RemoveAll both checks and removes: it must find a ghost in round 1 and
                        // none in round 0.
                        Assert.Equal(round == 1, game.Pawns().RemoveAll(p => p is GhostPawn) > 0);
                        Assert.Equal(songs[level], GameDriver.Song);
                        Assert.Equal(MediaState.Playing, MediaPlayer.State);

                        Level current = game.Level();
                        // Reach stops once the level object changes or, after the last goal, once
                        // the menus show; two more frames let the next level start.
                        Reach(game, () => game.Pawns().OfType<GoalPawn>().First(), () => game.Level() != current || game.Menus().Show);
                        game.Frames(2);
                    }
                }
                // After all ten goals the story ends on its end screen.
                game.PlayUntilMenu(10);
                Assert.IsType<StoryEndScreen>(game.Screen());

                game.Press(Keys.RightControl);
                Assert.IsType<GameModeScreen>(game.Screen());
                // The menus ask for the title song again.
                Assert.Equal(0, GameDriver.Song);
            });
        }

        [Fact]
        public void StoryEndsInGameOverWhenTheLastLifeIsLost()
        {
            GameDriver.Run(game =>
            {
                StartLevel(game, 2, 1);
                // With one life left, the spikes end the story with game over instead of a
                // restart.
                GameLogic.Players[0].Lives = 1;
                Reach(game, () => game.Pawns().OfType<SpikesPawn>().First(), () => game.Menus().Show);
                game.PlayUntilMenu(10);
                Assert.IsType<GameOverScreen>(game.Screen());

                // F1 leaves the game over screen for game mode.
                game.Press(Keys.F1);
                Assert.IsType<GameModeScreen>(game.Screen());
            });
        }

        [Fact]
        public void EverySoundEffectLoadsAndPlays()
        {
            GameDriver.Run(game =>
            {
                ResourceLibrary resources = GameDriver.Field<ResourceLibrary>(game, "mResources");
                List<Microsoft.Xna.Framework.Audio.SoundEffect> sounds = GameDriver.Field<List<Microsoft.Xna.Framework.Audio.SoundEffect>>(resources, "mSoundEffectData");
                // mSoundEffectData must hold 22 effects, and each Play call returning true shows
                // that effect started.
                Assert.Equal(22, sounds.Count);
                Assert.All(sounds, sound => Assert.True(sound.Play()));
            });
        }
    }
}
