using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using KittyRun.Engine;
using Microsoft.Xna.Framework.Input;

namespace KittyRun.Tests
{
    /// <summary>
    /// Drives the one KittyRunGame of the test run frame by frame. MonoGame binds graphics to the
    /// first thread that uses it, so every call runs on one thread of its own.
    /// </summary>
    static class GameDriver
    {
        static readonly BlockingCollection<Action> mWork = new BlockingCollection<Action>();
        static KittyRunGame mGame;

        static GameDriver()
        {
            // Lap times are saved under the home folder: keep the tests' own apart.
            Home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "kittyrun-game-" + Guid.NewGuid());
            System.IO.Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => System.IO.Directory.Delete(Home, true);
            Thread thread = new Thread(() => { foreach (Action work in mWork.GetConsumingEnumerable()) work(); });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs the action against the game, booted to its start screen once.
        /// </summary>
        public static void Run(Action<KittyRunGame> action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                mWork.Add(() =>
                {
                    try
                    {
                        if (mGame == null)
                        {
                            mGame = new KittyRunGame();
                            mGame.IsFixedTimeStep = false;
                            Boot(mGame);
                        }
                        action(mGame);
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        public static string Home { get; private set; }

        public static string SaveFile
        {
            get { return System.IO.Path.Combine(Home, "SavedGames", "AdventurePetsTimes", "avpetslaptimes.xml"); }
        }

        /// <summary>
        /// Runs the action as a paid game, then goes back to trial with no lap times saved.
        /// </summary>
        public static void Paid(Action action)
        {
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = false;
            try
            {
                ScoreBoardManager.Initalize();
                action();
            }
            finally
            {
                Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;
                System.IO.File.Delete(SaveFile);
                ScoreBoardManager.Initalize();
            }
        }

        /// <summary>
        /// Holds the key for one frame and answers whether the game asked to quit; the request is
        /// then taken back so the one game of the test run goes on.
        /// </summary>
        public static bool Quits(this KittyRunGame game, Keys key)
        {
            Hold(key);
            game.Frames(1);
            Hold();
            bool quit = KittyRunGame.mQuit;
            KittyRunGame.mQuit = false;
            return quit;
        }

        public static int Song
        {
            get { return (int)typeof(AudioManager).GetField("mCurrentSongID", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        public static int BootFrames { get; private set; }

        public static MenuScreen BootScreen { get; private set; }

        static void Boot(KittyRunGame game)
        {
            do
            {
                game.RunOneFrame();
                if (++BootFrames > 2000)
                    throw new TimeoutException("the start screen was not reached");
            }
            while (!(Screen(game) is StartMenuScreen) || Fading(game));
            BootScreen = Screen(game);
        }

        public static void Frames(this KittyRunGame game, int count)
        {
            for (int i = 0; i < count; i++)
                game.RunOneFrame();
        }

        /// <summary>
        /// Holds the keys for a few frames, lets go, then waits out any screen fade.
        /// </summary>
        public static void Press(this KittyRunGame game, params Keys[] keys)
        {
            Hold(keys);
            game.Frames(8);
            Hold();
            game.Frames(5);
            for (int i = 0; i < 200 && Fading(game); i++)
                game.RunOneFrame();
            game.Frames(5);
        }

        public static void Hold(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static void Set(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static MenuManager Menus(this KittyRunGame game)
        {
            return Field<MenuManager>(game, "mMenus");
        }

        public static Dictionary<string, int> Settings(this KittyRunGame game)
        {
            return Field<Dictionary<string, int>>(game, "mSettings");
        }

        public static MenuScreen Screen(this KittyRunGame game)
        {
            return Field<MenuScreen>(game.Menus(), "mCurrentScreen");
        }

        public static Level Level(this KittyRunGame game)
        {
            World world = Field<World>(game, "mWorld");
            return Field<List<Level>>(world, "mLevels")[Field<int>(world, "mCurrentLevel")];
        }

        public static List<Pawn> Pawns(this KittyRunGame game)
        {
            return Field<List<Pawn>>(game.Level(), "mLocalPawns");
        }

        /// <summary>
        /// Runs frames until the menus show again, at most the given number.
        /// </summary>
        public static void PlayUntilMenu(this KittyRunGame game, int limit)
        {
            for (int i = 0; i < limit && !game.Menus().Show; i++)
                game.RunOneFrame();
            for (int i = 0; i < 200 && Fading(game); i++)
                game.RunOneFrame();
            game.Frames(5);
        }

        public static bool Fading(this KittyRunGame game)
        {
            return Field<Movie>(game.Menus(), "mFadeInOutMovie").IsPlaying;
        }

        /// <summary>
        /// Presses Down until the screen's mCurrentOption is the one asked for.
        /// </summary>
        public static void Choose(this KittyRunGame game, int option)
        {
            for (int i = 0; i < 8 && Field<int>(game.Screen(), "mCurrentOption") != option; i++)
                game.Press(Keys.Down);
            Xunit.Assert.Equal(option, Field<int>(game.Screen(), "mCurrentOption"));
        }

        /// <summary>
        /// Opens a menu screen the way the game's own screens do.
        /// </summary>
        public static void Open(this KittyRunGame game, string screen)
        {
            game.Menus().Show = true;
            game.Menus().SetScreen(screen, Field<ResourceLibrary>(game, "mResources"));
            game.Frames(3);
        }
    }
}
