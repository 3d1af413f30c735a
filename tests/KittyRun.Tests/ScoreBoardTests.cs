/*
 * Checks that a ScoreBoard keeps times fastest first in a fixed table, and that ScoreBoardManager
 * saves and reloads its boards through a storage device. The manager tests point HOME at a fresh
 * temporary folder and swap in a new static storage manager in the constructor, then put both back
 * in Dispose. Test parallelization is turned off, so tests that change this process-wide state do
 * not run at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using KittyRun;
using KittyRun.Engine;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KittyRun.Tests
{
    public class ScoreBoardTests
    {
        [Fact]
        public void FasterTimesRankFirstTiesKeepTheOlderAndTheTableHoldsTen()
        {
            ScoreBoard board = new ScoreBoard();

            Assert.True(board.AddScore("slow", 5000));
            Assert.True(board.AddScore("fast", 1000));
            Assert.True(board.AddScore("tie", 5000));

            GameScore[] scores = board.GetScores();
            // Only three scores were added, yet ten entries come back, so the board fills its
            // remaining slots itself.
            Assert.Equal(10, scores.Length);
            // "tie" has the same 5000 as "slow" but was added later, so it ranks below it.
            Assert.Equal(new[] { "fast", "slow", "tie" }, new[] { scores[0].Name, scores[1].Name, scores[2].Name });

            // A time no faster than the slowest entry is refused.
            Assert.False(board.AddScore("default", 300000));
            Assert.DoesNotContain(board.GetScores(), s => s.Name == "default");
        }
    }

    public class ScoreBoardManagerTests : IDisposable
    {
        readonly string mHome = Path.Combine(Path.GetTempPath(), "kittyrun-home-" + Guid.NewGuid());
        readonly string mOldHome = Environment.GetEnvironmentVariable("HOME");
        /// <summary>
        /// Kept so Dispose can restore the game's shared manager after each test.
        /// </summary>
        readonly StorageDeviceManager mOldManager = KittyRunGame.mStorageManager;
        readonly Dictionary<string, int> mSettings = new Dictionary<string, int> { { "main_controller", 0 } };

        public ScoreBoardManagerTests()
        {
            Directory.CreateDirectory(mHome);
            Environment.SetEnvironmentVariable("HOME", mHome);
            // A fresh manager is prompted and updated once, so a device is picked under the
            // temporary HOME before the boards are created.
            KittyRunGame.mStorageManager = new StorageDeviceManager(null);
            KittyRunGame.mStorageManager.PromptForDevice();
            KittyRunGame.mStorageManager.Update(null);
            ScoreBoardManager.Initalize();
        }

        public void Dispose()
        {
            // TrialSavesNothing never sets trial mode itself; it relies on this reset to true.
            Guide.SimulateTrialMode = true;
            KittyRunGame.mStorageManager = mOldManager;
            Environment.SetEnvironmentVariable("HOME", mOldHome);
            Directory.Delete(mHome, true);
        }

        string SaveFile
        {
            get { return Path.Combine(mHome, "SavedGames", "AdventurePetsTimes", "avpetslaptimes.xml"); }
        }

        [Fact]
        public void PaidSaveRoundTripsEveryBoard()
        {
            Guide.SimulateTrialMode = false;
            ScoreBoardManager.mScoreBoards[2].AddScore("tester", 1234);
            ScoreBoardManager.mScoreBoards[5].AddScore("other", 99);

            ScoreBoardManager.FileIO("save", mSettings);
            Assert.True(File.Exists(SaveFile));

            // The boards are rebuilt before loading, so the checks below can only pass if the
            // values came from the file.
            ScoreBoardManager.Initalize();
            ScoreBoardManager.FileIO("load", mSettings);

            Assert.Equal("tester", ScoreBoardManager.mScoreBoards[2].GetScores()[0].Name);
            Assert.Equal(1234, ScoreBoardManager.mScoreBoards[2].GetScores()[0].Score);
            Assert.Equal("other", ScoreBoardManager.mScoreBoards[5].GetScores()[0].Name);
            // Sixty GameScore elements match six boards of ten entries each.
            Assert.Equal(60, File.ReadAllText(SaveFile).Split("<GameScore>").Length - 1);
        }

        [Fact]
        public void TrialSavesNothing()
        {
            ScoreBoardManager.mScoreBoards[0].AddScore("tester", 1234);

            ScoreBoardManager.FileIO("save", mSettings);

            Assert.False(File.Exists(SaveFile));
        }
    
        [Fact]
        public void ADeviceThatGoesAwayIsReportedAndChosenAgainWhenTheHandlerAsks()
        {
            StorageDeviceManager manager = KittyRunGame.mStorageManager;
            int disconnected = 0;
            manager.DeviceDisconnected += (sender, e) =>
            {
                disconnected++;
                // Force makes the manager choose a device again on a later Update.
                e.EventResponse = StorageDeviceSelectorEventResponse.Force;
            };

            // Removing the HOME folder makes the next Update report the device as gone.
            Directory.Delete(mHome, true);
            manager.Update(null);
            Assert.Equal(1, disconnected);

            Directory.CreateDirectory(mHome);
            manager.Update(null);
            Assert.True(manager.Device.IsConnected);
            // Reconnecting does not raise the disconnect event a second time.
            Assert.Equal(1, disconnected);
        }
    }
}
