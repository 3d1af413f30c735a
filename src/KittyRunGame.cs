#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using KittyRun.Engine;

#endregion

namespace KittyRun
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class KittyRunGame : Microsoft.Xna.Framework.Game
    {
        public static Random mRandom = new Random();
        public static GraphicsDeviceManager mGraphics;
        public static StorageDeviceManager mStorageManager;

        SpriteBatch mSpriteBatch;
        ResourceLibrary mResources;
        MenuManager mMenus;
        Dictionary<string, int> mSettings;
        public static bool mQuit = false;

        public static Texture2D mLogoGraphic;
        public static Texture2D mLoadingGraphic;

        public static SoundEffect mStartSound;

        World mWorld;
        Camera mCamera;

        bool mLastGuideVisible;
        bool mGuideVisible;

        int mScreenWidth  = 800;
        int mScreenHeight = 600;

        ControlManager[] mControlManagers;

        enum Buttons
        {
            //directional keys
            Up = 0,
            Down,
            Left,
            Right,
            Jump,
            Shoot,
            Start,
            Back,
            Attack,
            RightTrigger
        }

        float mOutputAspectRatio;

        public KittyRunGame()
        {
            mGraphics = new GraphicsDeviceManager(this); 

            // Attach the component for controller support
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            // Attach the component for storage device support
            mStorageManager = new StorageDeviceManager(this);
            Components.Add(mStorageManager);

            // Set event handles for this game class to deal with device selector and hot swap removal
            mStorageManager.DeviceSelectorCanceled += DeviceSelectorCanceled;
            mStorageManager.DeviceDisconnected += DeviceDisconnected;

            // Set the content directory to Content
            Content.RootDirectory = "Content";

            mScreenWidth = 1280;
            mScreenHeight = 960;
        }

        void DeviceDisconnected(object sender, StorageDeviceEventArgs e)
        {
            // if device was used then we open the device selector to get a new device
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;           
        }

        void DeviceSelectorCanceled(object sender, StorageDeviceEventArgs e)
        {
            // if device wasnt used then we close opem the device selector to get a new device
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;
        }

        /// <summary>
        /// Create the World, which juggles Levels as they're completed
        /// Create a Camera for viewing the World (and using as menu space)
        /// Create the MenuManger, which juggles MenuScreens and processes user input
        /// Create the ResourceLibrary, which contains all graphics, sound, etc. after they're loaded
        /// </summary>
        protected override void Initialize()
        {
            // Find the current display mode so we can correctly set the screen ratio

            int wid,hei;
            DisplayMode mode = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
            
            wid = mode.Width;
            hei = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            
            mOutputAspectRatio = (float)hei / wid;

            // The measured display ratio computed just above is overwritten, so the back buffer is
            // always 16:9 whatever the monitor reports.
            mOutputAspectRatio = 0.5625f; // 9:16 Hor+

            // With the width of 1280 set in the constructor this gives a height of 720 (1280 *
            // 0.5625).
            mScreenHeight = (int)(mScreenWidth * mOutputAspectRatio);
            
            Vector2 mWindowSize = new Vector2(mScreenWidth, mScreenHeight);
            
            mGraphics.PreferredBackBufferWidth = mScreenWidth;
            mGraphics.PreferredBackBufferHeight = mScreenHeight;

            // Tall back buffers go full screen
            if (mScreenHeight > 700) 
            {
                // ToggleFullScreen flips the current state, so this relies on the window starting
                // windowed; the 720 high buffer from above always passes the 700 test.
                mGraphics.ToggleFullScreen();
            }
            // Back buffer size and full screen changes only take effect once applied, and this
            // must happen before the camera and menus are built for this size.
            mGraphics.ApplyChanges();

            // Init game logic
            GameLogic.Initalize();

            // Make the resource library. Hook it into the board design and control logic
            mResources = new ResourceLibrary();
            // The resource library is created empty here; textures and sounds are only filled in
            // later by LoadContent and RefreshContent.
            GameLogic.SetResources(mResources);

            // Init audio
            AudioManager.Initalize();
 
            // Make the camera the right size
            mCamera = new Camera(mWindowSize, mOutputAspectRatio);

            // Make the World and hook in the camera
            mWorld = new World(mCamera);

            // Construct game worlds for every board we made in the level editor
            Level level1 = new Jungle1Level();
            Level level2 = new Ice1Level();
            Level level3 = new Jungle2Level();
            Level level4 = new Ice2Level();
            Level level5 = new Game1Level();

            // Load levels
            mWorld.AddLevel(level1);
            // Levels are added in this order, and the number stored in "change_level" is later
            // handed to World.SetLevel to pick one of them.
            mWorld.AddLevel(level2);
            mWorld.AddLevel(level3);
            mWorld.AddLevel(level4);
            mWorld.AddLevel(level5);

            // set up controller handling 
            mControlManagers = new ControlManager[4];
            // Slot c always holds the manager for PlayerIndex c+1, so "main_controller" can be
            // used directly as an index into this array.
            mControlManagers[(int)0] = new ControlManager(0, PlayerIndex.One);
            mControlManagers[(int)1] = new ControlManager(1, PlayerIndex.Two);
            mControlManagers[(int)2] = new ControlManager(2, PlayerIndex.Three);
            mControlManagers[(int)3] = new ControlManager(3, PlayerIndex.Four);
            
            // Make out game settings and initialize them to sensible things
            mSettings = new Dictionary<string, int>(100);
            
            // Most flags use -1 for "no request"; Update acts on a value other than -1 and then
            // puts -1 back, so each request is handled once.
            mSettings.Add("load_content", -1);
            mSettings.Add("resources_enabled", -1);
            // Screens and game logic read and write these keys with the indexer, which throws on a
            // missing key, so every key they use has to be added here first.
            mSettings.Add("game_mode", -1);
            mSettings.Add("game_timer", -1);
            mSettings.Add("game_life", 0);

            mSettings.Add("start_game", -1);
            mSettings.Add("show_menus", -1);
            mSettings.Add("main_controller", 0);

            mSettings.Add("level", 0);
            mSettings.Add("pause", 0);
            mSettings.Add("change_level", -1);
            mSettings.Add("score_board", 0);
            mSettings.Add("story_iteration", 0);

            mSettings.Add("lives", 3);

            mSettings.Add("player_1", -1);
            mSettings.Add("player_2", -1);
            mSettings.Add("player_3", -1);
            mSettings.Add("player_4", -1);
            
            // This will handle setting of menus and other parts of the UI
            mMenus = new MenuManager(mWorld, mSettings, mResources);
            
            mMenus.AddMenuScreen(new LogoScreen(), "logo_screen");
            mMenus.AddMenuScreen(new StartMenuScreen(), "start_screen");
            mMenus.AddMenuScreen(new GameModeScreen(), "game_mode_screen");
            mMenus.AddMenuScreen(new PlayerSelectionScreen(), "player_select_screen");            
            
            mMenus.AddMenuScreen(new MultiScoresScreen(), "multi_scores_screen");
            mMenus.AddMenuScreen(new SingleScoresScreen(), "single_scores_screen");

            mMenus.AddMenuScreen(new LevelSelectScreen(), "level_select_screen");
            mMenus.AddMenuScreen(new HighScoresScreen(), "high_scores_screen");
            mMenus.AddMenuScreen(new MainMenuScreen(), "main_menu_screen");
            mMenus.AddMenuScreen(new MultiLevelSelectScreen(), "multi_level_select_screen");
            mMenus.AddMenuScreen(new SinglePlayerSelectionScreen(), "single_player_select_screen");
            
            mMenus.AddMenuScreen(new BuyGameScreen(), "buy_game_screen");
            mMenus.AddMenuScreen(new InstructionsScreen(), "instructions_screen");
            mMenus.AddMenuScreen(new PauseScreen(), "pause_screen");

            mMenus.AddMenuScreen(new TrialScreen(), "trial_menu_screen");
            
            mMenus.AddMenuScreen(new StoryStartScreen(), "story_start_screen");
            mMenus.AddMenuScreen(new StoryEndScreen(), "story_end_screen");
            mMenus.AddMenuScreen(new GameOverScreen(), "game_over_screen");
            mMenus.AddMenuScreen(new LoadingScreen(), "loading_screen");

            mMenus.AddController(mControlManagers[(int)0]);
            mMenus.AddController(mControlManagers[(int)1]);
            mMenus.AddController(mControlManagers[(int)2]);
            mMenus.AddController(mControlManagers[(int)3]);           

            // The logo screen is shown first because its graphic, like the loading graphic, is
            // loaded directly in LoadContent rather than through the resource library.
            mMenus.SetScreen("logo_screen", mResources);
            
            // Init scoreboards manager
            ScoreBoardManager.Initalize();

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load all graphics i.e sounds,textures
        /// </summary>
        protected override void LoadContent()
        {
            // Load up the primitives for drawing graphics on the screen
            mSpriteBatch = new SpriteBatch(GraphicsDevice);
            
            // Load the start sound
            mStartSound = Content.Load<SoundEffect>("Sounds/Effects/get_coin");

            // First graphics we need to load up: the logo and a loading screen
            mLogoGraphic = Content.Load<Texture2D>("Menus/logo");
            mLoadingGraphic = Content.Load<Texture2D>("Menus/loading");
          
            // Hand the device and content over to the resource library and audio
            mResources.Set(GraphicsDevice, Content, mScreenWidth, mScreenHeight);
            // Render targets depend on the device and screen size that were just handed to the
            // library, so they must be created after Set.
            mResources.LoadRenderTargets();
            mMenus.SetRenderTarget(mResources);
            AudioManager.Set(Content);

            // This lets the game load new content later, rather than at the very start that 
            // can cause the game to look frozen
            if (mSettings["resources_enabled"] == 1)
            {
                // This only schedules a load: the actual load happens in the next Update, so the
                // first frames can draw the logo instead of a frozen screen.
                mSettings["load_content"] = 1;
            }

            // Start garbage collection.
            System.GC.Collect();
        }

        /// <summary>
        /// each time a new level is loaded we need to refresh the resources
        /// </summary>
        private void RefreshContent()
        {
            // Mark resources as enabled and schedule next content load check
            mSettings["resources_enabled"] = 1;
            // Clearing the request first stops the next Update from starting a second load.
            mSettings["load_content"] = 0;
            // Loading runs on the game thread, where all graphics calls must be made; the loading
            // screen drawn by the last frame stays up until it is done.
            mResources.LoadResources();
            AudioManager.LoadContent(); 
            // Every consumer takes its textures and sounds from the library only after it has been
            // filled.
            mWorld.GetResources(mResources);
            mMenus.GetResources(mResources);
            GameLogic.GetResources(mResources);
        }


        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Load new content
            if (mSettings["load_content"] == 1)
            {
                RefreshContent();
            }

            // Get keyboard state
            KeyboardState keyboard = Keyboard.GetState();

            // Pressing Escape or a quit request ends the game
            if (keyboard.IsKeyDown(Keys.Escape) || mQuit)
            {
                // Exit is requested, but the rest of this Update still runs to the end.
                this.Exit();
            }

            // Query each controller
            for (int c = 0; c < mControlManagers.Length; c++)
            {
                mControlManagers[c].Update(gameTime);
            }

            // fetch input state from the correct controller. Index of -1 is 'default' controller
            //  All keys back to false user isn't holding down anyting in that mode
            int mode = mSettings["main_controller"];

            if (mode != -1 && mMenus.Show == false)
            {
                // A main controller value of -1 is skipped, so no controller is read during play.
                mControlManagers[mode].GetState();                
            }

            // Remember the value for the previous frame
            mLastGuideVisible = mGuideVisible;

            // Be aware of the status of the guide
            mGuideVisible = Guide.IsVisible;

            // Pause the game when the guide pops up
            if (mMenus.Show == false && mGuideVisible == true && mLastGuideVisible == false)
            {
                 // Only the change from hidden to visible pauses the game, so closing the guide
                 // does not trigger a second pause.
                 mSettings["pause"] = 2; 
            }

            // check main menu protocol
            // "Multi High Scores"
            if (mSettings["show_menus"] == 0)
            {
                // Each menu request is reset to -1 before switching screens so that it opens only
                // once; 0, 1, 5, 6 and 7 pick the screen.
                mSettings["show_menus"] = -1;
                mMenus.Show = true;
                mMenus.SetScreen("multi_scores_screen", mResources);
            }
            // "Single High Scores"
            else if (mSettings["show_menus"] == 1)
            {
                mSettings["show_menus"] = -1;
                mMenus.Show = true;
                mMenus.SetScreen("single_scores_screen", mResources);
            }
            // "Select Mode"
            else if(mSettings["show_menus"] == 5)
            {
                mSettings["show_menus"] = -1;
                mMenus.Show = true;
                mMenus.SetScreen("game_mode_screen", mResources);
            }
            // "End of Story"
            else if (mSettings["show_menus"] == 6)
            {
                mSettings["show_menus"] = -1;
                mMenus.Show = true;
                mMenus.SetScreen("story_end_screen", mResources);
            }
            // "Game Over"
            else if (mSettings["show_menus"] == 7)
            {
                mSettings["show_menus"] = -1;
                mMenus.Show = true;
                mMenus.SetScreen("game_over_screen", mResources);
            }

            // change level if someone has asked for it
            if (mSettings["change_level"] != -1)
            {
                // Game logic and world state are cleared before the new level loads, so nothing
                // carries over from the old level.
                GameLogic.Reset();
                mWorld.Reset();
                mWorld.SetLevel(mSettings["change_level"], mSettings, mControlManagers, mResources);
                // Resetting the request makes the level load once instead of on every frame.
                mSettings["change_level"] = -1;
            }

            // Check if guide is not visible
            if (!Guide.IsVisible)
            {
                // Check settings for mMenus being active
                if (mMenus.Show == false)
                {
                    // World and game logic advance only while no menu is shown and the guide is
                    // hidden, which is what makes a menu or the guide stop play.
                    mWorld.Update(gameTime, mResources, mSettings);
                    GameLogic.Update(mSettings, mMenus, mControlManagers,mResources);
                }
                else
                {
                    mMenus.Update(gameTime, mResources);
                }
            }

            
            // Update any looping/streaming audio
            AudioManager.Update();

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clear to black
            mGraphics.GraphicsDevice.Clear(Color.Black);

            // Check settings for mMenus being active
            if (mMenus.Show == false)
            {
                mWorld.Draw(mSpriteBatch, mResources);           
                GameLogic.Draw(mSpriteBatch, mCamera, mResources, mSettings);
            }
            else
            {
                mMenus.Draw(mSpriteBatch, mCamera, mResources);                             
            }
   
            base.Draw(gameTime);
        }
    }
}
