/*
 * Keeps the named menu screens and the controllers, updates the current screen, and switches
 * screens through a 60-frame fade movie. A screen requests a change by returning a name from
 * Update. The movie then plays from frame 0, and its "change_screen" function at frame 30 calls
 * SetScreen with that name. Screens render into a render target that is then drawn tinted by the
 * movie's scalar, so the scalar sets the brightness. The name "start_game" starts the level from
 * settings and hides the menus. SetRenderTarget and an initial SetScreen must run before Update or
 * Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;

namespace KittyRun.Engine
{
    class MenuManager
    {
        private World mWorld;
        /// <summary>
        /// Exposed through Show; other code reads it to decide whether menus are active.
        /// </summary>
        private bool mDisplayMenus = true;
        private Dictionary<String, int> mSettings;
        private Dictionary<String, MenuScreen> mMenuScreens;
        private List<MenuScreen> mScreenList;
        private List<ControlManager> mControlManagers;
        private MenuScreen mCurrentScreen;
        private RenderTarget2D mMenuDisplay;
        private FadeMenuMovie mFadeInOutMovie;

        public Dictionary<string, int> Settings
        {
             get { return this.mSettings; }
        }

        public bool Show
        {
            set { this.mDisplayMenus = value; }
            get { return this.mDisplayMenus; }
        }

        public MenuManager(World mWorld, Dictionary<String, int> mSettings, ResourceLibrary mResources)
        {
            this.mWorld = mWorld;
            this.mSettings = mSettings;
            mMenuScreens = new Dictionary<String, MenuScreen>(100);
            mControlManagers = new List<ControlManager>(8);
            mScreenList = new List<MenuScreen>(100);

            // The first play starts at frame 30 with an empty NextScreen, so the frame-30 callback
            // does nothing and the menus only fade in.
            mFadeInOutMovie = new FadeMenuMovie(this, mResources);
            mFadeInOutMovie.Play(30);
            mFadeInOutMovie.NextScreen = "";
        }
        
        public void SetScreen(String mScreenName, ResourceLibrary mResources)
        {
            // Resets the game and world, then loads the level numbered by settings["level"] with
            // every registered controller, and hides the menus.
            if (mScreenName == "start_game")
            {
                GameLogic.Reset();
                mWorld.Reset();
                mWorld.SetLevel(mSettings["level"], mSettings, mControlManagers.ToArray(), mResources);
                this.mDisplayMenus = false;
            }
            else
            {
                // The name must have been registered through AddMenuScreen, because the looked-up
                // screen is initialised straight away.
                mMenuScreens.TryGetValue(mScreenName, out mCurrentScreen);
                mCurrentScreen.Initalize(mSettings);
            }
        }

        public void AddMenuScreen(MenuScreen mMenuScreen, String mScreenName)
        {
            mScreenList.Add(mMenuScreen);
            // Names must be unique, because Dictionary.Add throws on a duplicate key.
            mMenuScreens.Add(mScreenName, mMenuScreen);
        }

        public void AddController(ControlManager mController)
        {
            mControlManagers.Add(mController);
        }

        public void SetRenderTarget(ResourceLibrary mResources)
        {
            mMenuDisplay = mResources.GetRenderTarget("target_a");
        }

        public void GetResources(ResourceLibrary mResources)
        {
            for (int i = 0; i < mScreenList.Count; i++)
            {
                mScreenList[i].GetResources(mResources);
            }
        }

        public void Update(GameTime mGameTime, ResourceLibrary mResources)
        {
            string mNewScreen = "";

            // While the fade plays the screen gets no input, so it cannot request another change
            // in the middle of a transition.
            if (!mFadeInOutMovie.IsPlaying)
            {
                mCurrentScreen.Update(mControlManagers, mSettings, mResources, out mNewScreen);
            }

            // A non-empty name restarts the fade from frame 0 and stores the target; SetScreen
            // runs only when the movie reaches frame 30.
            if (mNewScreen != "")
            {
                mFadeInOutMovie.Play(0);
                mFadeInOutMovie.NextScreen = mNewScreen;
            }

            // A pause value of 2 closes the menus with a fade-in and no screen change; resetting
            // it to 0 makes this run once.
            if (mSettings["pause"] == 2)
            {
                mFadeInOutMovie.NextScreen = "";
                mFadeInOutMovie.Play(30);
                mSettings["pause"] = 0;
                this.Show = false;
            }

            // The movie advances one frame per Update, whatever the elapsed game time.
            mFadeInOutMovie.Update(1);
        }
        
        public void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mMenuDisplay);
            mCurrentScreen.Draw(mSpriteBatch, mCamera, mResources);
            mSpriteBatch.GraphicsDevice.SetRenderTarget(0, null);

            // Maps the fade scalar to grey: at 1.0 the colour is (255,255,255), at 0.5 it is
            // (127,127,127), and at 0 the menu draws black.
            Byte mColorBrightness = (Byte)(mFadeInOutMovie.GetScalar(0) * 255);
            Color mMenuColor = new Color(mColorBrightness, mColorBrightness, mColorBrightness, (Byte)255);
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            mSpriteBatch.Draw(mMenuDisplay.GetTexture(), new Vector2(), mMenuColor);
            mSpriteBatch.End();
        }

        /// <summary>
        /// A 60-frame movie whose frame-30 callback switches the owning manager to the pending
        /// screen.
        /// </summary>
        private class FadeMenuMovie : Movie
        {
            private MenuManager mManager;
            private String mNextScreen = "";
            private ResourceLibrary mResources;

            public String NextScreen
            {
                set { this.mNextScreen = value; }
            }

            public FadeMenuMovie(MenuManager mManager, ResourceLibrary mResources) : base(60)
            {
                this.mResources = mResources;
                this.mManager = mManager;
                
                this.AddScalar(1.0f, 0.0f, 0, 30, 2.00f, 0);
                this.AddFunction("change_screen", 30, 0);
                this.AddScalar(0.0f, 1.0f, 30, 59, -2.00f, 0);
            }

            /// <summary>
            /// Called by the movie for the named function events; only "change_screen" with a
            /// pending name does anything.
            /// </summary>
            public override void Functions(String mFunctionName)
            {
                if (mFunctionName == "change_screen")
                {
                    if (mNextScreen != "")
                    {
                        this.mManager.SetScreen(this.mNextScreen, mResources);
                        Console.WriteLine("Change Menu Screen");
                    }
                }
            }
        }
    }
}
