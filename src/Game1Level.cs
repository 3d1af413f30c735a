/*
 * Builds and runs one playable level. The constructor lays out collision blocks, moving platforms,
 * ladder and kill triggers and an 18-point time-trial route. Initalize then spawns hazards,
 * players and the goal, coins or route coin that the current game mode needs. Each Update moves
 * the platforms, counts the game timer down into mSettings["game_timer"], and reports outcomes
 * only by writing settings keys ("show_menus", "change_level", "lives", "story_iteration").
 * GetResources must run before Update and drawing, because it loads the textures and sets
 * mBoundary, which the platform wraparound and the draw code read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using KittyRun.Engine;
using KittyRun.Scenes.Main;
using LevelGeometry = KittyRun.Engine.LevelGeometry;

namespace KittyRun
{ 
    /// <summary>
    /// Level built on PetsLevel. Geometry is fixed in the constructor, while pawns depend on the
    /// settings given to Initalize, so one layout serves the Normal, TimeTrial and Levels game
    /// modes.
    /// </summary>
    class Game1Level : PetsLevel
    {
        /// <summary>
        /// Remaining time in seconds, lowered by each Update's elapsed time. It is set to 350 in
        /// Normal mode, 650 in TimeTrial mode and -1 in Levels mode, where it is written out but
        /// never tested.
        /// </summary>
        private float mGameTimer;

        private Texture2D mForegroundTexture;
        private Texture2D mBackgroundTexture;
        private Texture2D mLadder;
        private Texture2D mSkyTexture;
        private Texture2D mPlatform;
        private Texture2D mBorderTexture;

        private Effect mVolumeLightEffect;
        private Effect mColorMultiply;

        private RenderTarget2D mRenderTargetA;
        private RenderTarget2D mRenderTargetB;

        /// <summary>
        /// Six ladder trigger areas. Every slot is filled in the constructor because DrawLadders
        /// reads the Position of each element.
        /// </summary>
        private LevelGeometry.Area[] mLadders;
        /// <summary>
        /// Row of nine blocks at y 1400 that drift left 0.8 units per Update. mMovingPlatforms1 is
        /// a row of three at y 1290 that drift 1.5 units per Update.
        /// </summary>
        private LevelGeometry.Block[] mMovingPlatforms0;
        private LevelGeometry.Block[] mMovingPlatforms1;
        /// <summary>
        /// Two rings of five blocks each. Update places both rings from one shared set of circle
        /// offsets, so mMovingPlatforms3 repeats mMovingPlatforms2's pattern around another centre.
        /// Both arrays must hold exactly five blocks, because Update sets indices 0 to 4 directly.
        /// </summary>
        private LevelGeometry.Block[] mMovingPlatforms2;
        private LevelGeometry.Block[] mMovingPlatforms3;

        /// <summary>
        /// Single block placed once in the constructor and drawn with the platform sprite; Update
        /// never moves it.
        /// </summary>
        private LevelGeometry.Block mMovingPlatform0;

        private bool mXBox;

        /// <summary>
        /// Up to four players. mPlayer0 is the only one the mode logic reads, and in TimeTrial and
        /// Levels modes it is the only one created.
        /// </summary>
        private PlayerPawn mPlayer0;
        private PlayerPawn mPlayer1;
        private PlayerPawn mPlayer2;
        private PlayerPawn mPlayer3;

        /// <summary>
        /// Ordered points where the time-trial coin is spawned, one at a time. mPathCount is the
        /// index of the next point to spawn, and mPathTarget is the coin currently waiting to be
        /// collected.
        /// </summary>
        private List<Vector2> mTimeTrialPath;
        private int mPathCount;
        private CoinPawn mPathTarget;

        private GoalPawn mGoal;

        /// <summary>
        /// Angle counter for the two rings. Initalize resets it to 0 and each Update raises it by
        /// 0.2.
        /// </summary>
        private float k;

        /// <summary>
        /// Registers all collision geometry and triggers up front; only pawns are left to
        /// Initalize, since they need resources and settings. Each moving block keeps its reference
        /// in a field so Update can move it after AddGeometry has taken it.
        /// </summary>
        public Game1Level()
        {
            mXBox = true;

            // Two tall wall blocks, 330 wide and 5070 high, stand at x 335 and x 2864 on either
            // side. The bottom row and the goal ledge come next.
            AddGeometry(new LevelGeometry.Block(new Vector2(2864, 631), new Vector2(330, 5070), 1)); //right wall
            AddGeometry(new LevelGeometry.Block(new Vector2(335, 631), new Vector2(330, 5070), 1)); //left wall

            AddGeometry(new LevelGeometry.Block(new Vector2(477, 1580), new Vector2(280, 68), 1)); //bottom left
            AddGeometry(new LevelGeometry.Block(new Vector2(1432, 1580), new Vector2(1250, 68), 1)); //bottom center
            AddGeometry(new LevelGeometry.Block(new Vector2(2308, 1580), new Vector2(280, 68), 1)); //bottom right
            AddGeometry(new LevelGeometry.Block(new Vector2(2694, 1580), new Vector2(280, 68), 1)); //bottom right

            // Goal ledge at (2506, 600), beneath the point (2508, 415) where Initalize places the
            // GoalPawn.
            AddGeometry(new LevelGeometry.Block(new Vector2(2506, 600), new Vector2(556, 73), 1)); //goal

            mMovingPlatform0 = new LevelGeometry.Block(new Vector2(2034, 580), new Vector2(170, 40), 1);
            AddGeometry(mMovingPlatform0);

            // Nine platforms start 355.55554 apart from x 300, so the last one starts near x 3144.
            // Once they move they wrap to mBoundary.X, which keeps the row spread across the
            // level.
            mMovingPlatforms0 = new LevelGeometry.Block[9];
            for (int i = 0; i < 9; ++i)
            {
                float separation = 355.55554f;
                mMovingPlatforms0[i] = new LevelGeometry.Block(new Vector2(300 + i * separation, 1400), new Vector2(170, 40), 1);
                AddGeometry(mMovingPlatforms0[i]);
            }

            // Three platforms 1066 apart start at x 300, 1366 and 2432.
            mMovingPlatforms1 = new LevelGeometry.Block[3];
            for (int i = 0; i < 3; ++i)
            {
                float separation = 1066.0f;
                mMovingPlatforms1[i] = new LevelGeometry.Block(new Vector2(300 + i * separation, 1290), new Vector2(170, 40), 1);
                AddGeometry(mMovingPlatforms1[i]);
            }

            mMovingPlatforms2 = new LevelGeometry.Block[5];
            for (int i = 0; i < mMovingPlatforms2.Length; ++i)
            {
                // All ring blocks start at the same point. The first Update moves each one to its
                // place on its ring, so this position only holds until then.
                mMovingPlatforms2[i] = new LevelGeometry.Block(new Vector2(740, 1160), new Vector2(170, 40), 1);
                AddGeometry(mMovingPlatforms2[i]);
            }

            mMovingPlatforms3 = new LevelGeometry.Block[5];
            for (int i = 0; i < mMovingPlatforms3.Length; ++i)
            {
                mMovingPlatforms3[i] = new LevelGeometry.Block(new Vector2(740, 1160), new Vector2(170, 40), 1);
                AddGeometry(mMovingPlatforms3[i]);
            }

            //Ladders
            mLadders = new LevelGeometry.Area[6];
            // Slots 0 and 5 are the two lower ladders at y 1450. Slot 1 is at x 610, and slots 2
            // to 4 are the upper trio at y 480, 250 units apart.
            mLadders[0] = new LevelGeometry.Area(new Vector2(2305, 1450), new Vector2(14, 335), "ladder");
            mLadders[5] = new LevelGeometry.Area(new Vector2(1900, 1450), new Vector2(14, 335), "ladder");

            mLadders[1] = new LevelGeometry.Area(new Vector2(610, 1130), new Vector2(14, 335), "ladder");
            mLadders[2] = new LevelGeometry.Area(new Vector2(1220, 480), new Vector2(14, 335), "ladder");
            mLadders[3] = new LevelGeometry.Area(new Vector2(1470, 480), new Vector2(14, 335), "ladder");
            mLadders[4] = new LevelGeometry.Area(new Vector2(1720, 480), new Vector2(14, 335), "ladder");

            AddTrigger(mLadders[0]);
            AddTrigger(mLadders[1]);
            AddTrigger(mLadders[2]);
            AddTrigger(mLadders[3]);
            AddTrigger(mLadders[4]);
            AddTrigger(mLadders[5]);

            //Kill trigger
            AddTrigger(new LevelGeometry.Area(new Vector2(1350, 1842), new Vector2(2700, 94), "kill"));

            //Time Trial path
            mTimeTrialPath = new List<Vector2>();
            // The route has 18 points. Initalize spawns the coin at index 0, and Update spawns
            // each later one once the previous coin is deleted.
            mTimeTrialPath.Add(new Vector2(2586.125f, 1238.0f));
            mTimeTrialPath.Add(new Vector2(2275.664f, 1348.0f));
            mTimeTrialPath.Add(new Vector2(1886.85f, 1238f));
            mTimeTrialPath.Add(new Vector2(1898.605f, 1348.0f));
            mTimeTrialPath.Add(new Vector2(1607.074f, 1238.0f));
            mTimeTrialPath.Add(new Vector2(991.5023f, 1112.74f));
            mTimeTrialPath.Add(new Vector2(744.1439f, 996.283f));
            mTimeTrialPath.Add(new Vector2(958.3962f, 781.1966f));
            mTimeTrialPath.Add(new Vector2(856.2893f, 635.5861f));
            mTimeTrialPath.Add(new Vector2(1004.41f, 425.1154f));
            mTimeTrialPath.Add(new Vector2(1303.171f, 398.765f));
            mTimeTrialPath.Add(new Vector2(1637.264f, 478.1425f));
            mTimeTrialPath.Add(new Vector2(2010.52f, 527.9998f));
            mTimeTrialPath.Add(new Vector2(2470.352f, 533.9998f));
            mTimeTrialPath.Add(new Vector2(2159.274f, 752.6936f));
            mTimeTrialPath.Add(new Vector2(2177.164f, 979.6981f));
            mTimeTrialPath.Add(new Vector2(2181.415f, 1253.924f));
            mTimeTrialPath.Add(new Vector2(2326.734f, 1514.0f));   
        }

        /// <summary>
        /// Order matters here: base first, then hazards, then StartGame, which creates mPlayer0.
        /// Only after that can the mode branches point the time-trial coin and the ghost at
        /// mPlayer0. The branches below test the base-class field mGameMode, while StartGame reads
        /// mSettings["game_mode"] itself.
        /// </summary>
        public override void Initalize(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            base.Initalize(mSettings, mWorld, mCamera, mControlManagers, mResources);
            AudioManager.SetSong(6);

            // Resetting the angle counter makes the rings start at the same phase each time the
            // level is initialised.
            k = 0;

            // Zoom is capped at 3.4 for this level, and the four border values are passed to
            // Camera as they stand.
            mCamera.MaxZoom = 3.4f;
            mCamera.SetBorders(-70, -200, 140, 140);

            Pawn ballSpikesPawn0 = new BallSpikesPawn(new Vector2(1830, 1134), mResources);
            AddPawn(ballSpikesPawn0);

            Pawn ballSpikesPawn1 = new BallSpikesPawn(new Vector2(1430, 1134), mResources);
            AddPawn(ballSpikesPawn1);

            // Each trap is tied to its own button through Button. trap0 gets Direction (0, -1)
            // with Magnitude 360, and trap1 gets Direction (1, 0) with Magnitude 310.
            Trap0Pawn trap0 = new Trap0Pawn(new Vector2(1385, 1585), mResources);
            ButtonPawn button0 = new ButtonPawn(new Vector2(1190, 1160), mResources);
            trap0.Direction = new Vector2(0, -1);
            trap0.Magnitude = 360;
            trap0.Button = button0;
            AddPawn(trap0);
            AddPawn(button0);

            Trap0Pawn trap1 = new Trap0Pawn(new Vector2(480, 1000), mResources);
            ButtonPawn button1 = new ButtonPawn(new Vector2(590, 600), mResources);
            trap1.Direction = new Vector2(1, 0);
            trap1.Magnitude = 310;
            trap1.Button = button1;
            AddPawn(trap1);
            AddPawn(button1);

            // These three spikes are set to Mode 1, with speeds 0.6, 0.5 and 1.2, unlike the two
            // spikes above, which keep their constructor settings.
            BallSpikesPawn kittenSpikes0 = new BallSpikesPawn(new Vector2(1340, 480), mResources);
            AddPawn(kittenSpikes0);
            kittenSpikes0.Mode = 1;
            kittenSpikes0.Speed = 0.6f;

            BallSpikesPawn kittenSpikes1 = new BallSpikesPawn(new Vector2(1604, 480), mResources);
            AddPawn(kittenSpikes1);
            kittenSpikes1.Mode = 1;
            kittenSpikes1.Speed = 0.5f;

            BallSpikesPawn kittenSpikes2 = new BallSpikesPawn(new Vector2(2004, 290), mResources);
            AddPawn(kittenSpikes2);
            kittenSpikes2.Mode = 1;
            kittenSpikes2.Speed = 1.2f;

            StartGame(mSettings, mWorld, mCamera, mControlManagers, mResources);

            //game0
            if (mGameMode == (int)GameMode.Normal)
            {
                // Normal mode gets 350 seconds, a goal, six coin groups of five coins each (30
                // coins in all) and the seven power-ups.
                mGameTimer = 350;

                mGoal = new GoalPawn(new Vector2(2508, 415), mResources); //hit the goal platform not the white area.
                AddPawn(mGoal);

                AddCoinGroup(new Vector2(2033.72f, 1170.639f), mResources);
                AddCoinGroup(new Vector2(677.7095f, 1238f), mResources);
                AddCoinGroup(new Vector2(1060.732f, 733.5071f), mResources);
                AddCoinGroup(new Vector2(915.7382f, 310.5207f), mResources);
                AddCoinGroup(new Vector2(633.0715f, 244.8399f), mResources);
                AddCoinGroup(new Vector2(1430.127f, 211.7043f), mResources);

                AddPowerUps(mResources);
            }
            //game1
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                mGameTimer = 650;

                // Only the first route coin exists at the start. Setting mPathCount to 1 makes
                // Update spawn index 1 next.
                mPathTarget = new CoinPawn(mTimeTrialPath[0], false, mResources);
                mPlayer0.Target = mPathTarget;
                AddPawn(mPathTarget);
                mPathCount = 1;
            }
            //game2
            else if (mGameMode == (int)GameMode.Levels)
            {
                // Levels mode has no time limit in the checks below; the -1 is still decremented
                // and copied into "game_timer" each Update.
                mGameTimer = -1;

                mGoal = new GoalPawn(new Vector2(2508, 415), mResources); //hit the goal platform not the white area.
                AddPawn(mGoal);

                AddPowerUps(mResources);

                //ghost
                if (mSettings["story_iteration"] > 0)
                {
                    // The ghost is added only once story_iteration is above 0; Update raises that
                    // value each time the goal is reached in this mode. Reading the key throws
                    // KeyNotFoundException if it is absent from mSettings.
                    GhostPawn ghostKitty = new GhostPawn(new Vector2(3450, 1221), mResources);
                    ghostKitty.Target = mPlayer0;
                    AddPawn(ghostKitty);
                }
            }

        }

        /// <summary>
        /// Adds seven PowerUpPawns at fixed points. All seven are built with the same constructor
        /// and differ only in position.
        /// </summary>
        private void AddPowerUps(ResourceLibrary mResources)
        {
            Pawn speedPower = new PowerUpPawn(new Vector2(2667, 1218), mResources);
            Pawn jumpPower = new PowerUpPawn(new Vector2(1670.231f, 1143.997f), mResources);
            Pawn healthPower = new PowerUpPawn(new Vector2(1054.751f, 1029.672f), mResources);
            Pawn lifePower = new PowerUpPawn(new Vector2(697.3609f, 903.1321f), mResources);
            Pawn timePower = new PowerUpPawn(new Vector2(532.6687f, 483.7253f), mResources);
            Pawn scorePower = new PowerUpPawn(new Vector2(1216.621f, 223.5211f), mResources);
            Pawn invinciblePower = new PowerUpPawn(new Vector2(1717.991f, 238.9439f), mResources);

            AddPawn(speedPower);
            AddPawn(jumpPower);
            AddPawn(healthPower);
            AddPawn(lifePower);
            AddPawn(timePower);
            AddPawn(scorePower);
            AddPawn(invinciblePower);
        }

        /// <summary>
        /// Places five coins in two rows from anchor v: three at x offsets 0, 80 and 160, and two
        /// at y - 50 with x offsets 40 and 120, between them. For example, anchor (100, 200) gives
        /// coins at (100, 200), (180, 200), (260, 200), (140, 150) and (220, 150).
        /// </summary>
        private void AddCoinGroup(Vector2 v, ResourceLibrary mResources)
        {
            Pawn coin0 = new CoinPawn(v, true, mResources);
            Pawn coin1 = new CoinPawn(v + new Vector2(80, 0), true, mResources);
            Pawn coin2 = new CoinPawn(v + new Vector2(160, 0), true, mResources);
            Pawn coin3 = new CoinPawn(v + new Vector2(40, -50), true, mResources);
            Pawn coin4 = new CoinPawn(v + new Vector2(120, -50), true, mResources);

            AddPawn(coin0);
            AddPawn(coin1);
            AddPawn(coin2);
            AddPawn(coin3);
            AddPawn(coin4);
        }

        /// <summary>
        /// Creates the players from mSettings. In Normal mode, each of player_1 to player_4 is a
        /// slot: -1 leaves it empty, Kitty, Doggy and Bunny pick their pawn, and any other value
        /// gives a LizardPawn. Slot n uses control manager n - 1, so mControlManagers needs four
        /// entries when all slots are filled. Each created player becomes a camera target and is
        /// registered with GameLogic.
        /// </summary>
        public void StartGame(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            //players logic
            if (mSettings["game_mode"] == (int)GameMode.Normal)
            {
                //left loader0
                if (mSettings["player_1"] != -1)
                {
                    // The four spawn points share y 1514. Players 1 and 3 are turned to face left,
                    // while players 2 and 4 keep their default facing.
                    Vector2 p0 = new Vector2(2441.836f, 1514);
                    if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer0 = new KittyPawn(p0, mResources);
                    else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer0 = new DogPawn(p0, mResources);
                    else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer0 = new BunnyPawn(p0, mResources);
                    else
                        mPlayer0 = new LizardPawn(p0, mResources);
                        

                    // Profile stores the same integer pawn-type value that picked the pawn class
                    // above.
                    mPlayer0.SetControlManager(mControlManagers[0]);
                    mPlayer0.Profile = mSettings["player_1"];
                    mPlayer0.SetFaceLeft();
                    AddPawn(mPlayer0);
                    mCamera.SetTarget(mPlayer0);
                    GameLogic.AddPlayer(mPlayer0);
                }

                //right loader0
                if (mSettings["player_2"] != -1)
                {
                    Vector2 p1 = new Vector2(2178.781f, 1514);
                    if (mSettings["player_2"] == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer1 = new KittyPawn(p1, mResources);
                    else if (mSettings["player_2"] == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer1 = new DogPawn(p1, mResources);
                    else if (mSettings["player_2"] == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer1 = new BunnyPawn(p1, mResources);
                    else
                        mPlayer1 = new LizardPawn(p1, mResources);

                    mPlayer1.SetControlManager(mControlManagers[1]);
                    mPlayer1.Profile = mSettings["player_2"];
                    AddPawn(mPlayer1);
                    mCamera.SetTarget(mPlayer1);
                    GameLogic.AddPlayer(mPlayer1);
                }

                //left loader1
                if (mSettings["player_3"] != -1)
                {
                    Vector2 p2 = new Vector2(1764.104f, 1514);
                    if (mSettings["player_3"] == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer2 = new KittyPawn(p2, mResources);
                    else if (mSettings["player_3"] == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer2 = new DogPawn(p2, mResources);
                    else if (mSettings["player_3"] == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer2 = new BunnyPawn(p2, mResources);
                    else
                        mPlayer2 = new LizardPawn(p2, mResources);

                    mPlayer2.SetControlManager(mControlManagers[2]);
                    mPlayer2.Profile = mSettings["player_3"];
                    mPlayer2.SetFaceLeft();
                    AddPawn(mPlayer2);
                    mCamera.SetTarget(mPlayer2);
                    GameLogic.AddPlayer(mPlayer2);
                }

                //right loader1
                if (mSettings["player_4"] != -1)
                {
                    Vector2 p3 = new Vector2(2039.452f, 1514);
                    if (mSettings["player_4"] == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer3 = new KittyPawn(p3, mResources);
                    else if (mSettings["player_4"] == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer3 = new DogPawn(p3, mResources);
                    else if (mSettings["player_4"] == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer3 = new BunnyPawn(p3, mResources);
                    else
                        mPlayer3 = new LizardPawn(p3, mResources);

                    mPlayer3.SetControlManager(mControlManagers[3]);
                    mPlayer3.Profile = mSettings["player_4"];
                    AddPawn(mPlayer3);
                    mCamera.SetTarget(mPlayer3);
                    GameLogic.AddPlayer(mPlayer3);
                }            
            }
            else if (mSettings["game_mode"] == (int)GameMode.TimeTrial || mSettings["game_mode"] == (int)GameMode.Levels)
            {
                // The single-player modes create one pawn at (2650, 1486), driven by the control
                // manager that main_controller names. That value must be a valid index into
                // mControlManagers.
                Vector2 p0 = new Vector2(2650, 1486);
                int mainControllerId = mSettings["main_controller"];
                
                if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Kitty)
                    mPlayer0 = new KittyPawn(p0, mResources);
                else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Doggy)
                    mPlayer0 = new DogPawn(p0, mResources);
                else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Bunny)
                    mPlayer0 = new BunnyPawn(p0, mResources);
                else
                    mPlayer0 = new LizardPawn(p0, mResources);
                mPlayer0.Profile = mSettings["player_1"];
                mPlayer0.SetControlManager(mControlManagers[mainControllerId]);
                AddPawn(mPlayer0);
                mCamera.SetTarget(mPlayer0);
                GameLogic.AddPlayer(mPlayer0);
            }

            //transfer lives.
            if (mSettings["game_mode"] == (int)GameMode.Levels)
            {
                // Only Levels mode carries lives across. Update writes mPlayer0.Lives back into
                // this key when the goal is reached, so the count passes from one story level to
                // the next.
                mPlayer0.Lives = mSettings["lives"];
            }
        }

        /// <summary>
        /// Loads this level's art, render targets and effects by name. mBoundary, the level's
        /// extent, comes from the foreground texture's width and height, and Update's wraparound,
        /// the right border and the background centring all depend on it. base.GetResources runs
        /// after these fields are set.
        /// </summary>
        public override void GetResources(ResourceLibrary mResources)
        {           
            mBorderTexture = mResources.GetTexture("dice_border");
            mPlatform = mResources.GetTexture("dice_platform");

            mRenderTargetA = mResources.GetRenderTarget("target_a");
            mRenderTargetB = mResources.GetRenderTarget("target_b");
            mVolumeLightEffect = mResources.GetEffect("VolumeLight");

            mColorMultiply = mResources.GetEffect("ColorMultiply");

            mForegroundTexture = mResources.GetTexture("layout4_front");
            mLadder = mResources.GetTexture("ladder_game");
            mBackgroundTexture = mResources.GetTexture("board_game0");

            mSkyTexture = mResources.GetTexture("sky0");
            
            mBoundary = new Vector2(mForegroundTexture.Width, mForegroundTexture.Height);

            base.GetResources(mResources);
        }

        /// <summary>
        /// Platforms move by fixed amounts per call rather than per second, so their speed follows
        /// the update rate, while the game timer uses elapsed seconds. Results are reported only
        /// through mSettings keys, and base.Update runs last, after every key is written.
        /// </summary>
        public override void Update(GameTime mGameTime, ParticleManager mParticleManager, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            int i = 0;
            for (i = 0; i < mMovingPlatforms0.Length; ++i)
            {
                // A platform whose X drops below 0 jumps to mBoundary.X at the same Y. At 0.8 per
                // call, a platform starting at x 300 goes below 0 after about 376 calls.
                mMovingPlatforms0[i].SetPosition(mMovingPlatforms0[i].Position + new Vector2(-0.8f, 0));

                if (mMovingPlatforms0[i].Position.X < 0)
                {
                    mMovingPlatforms0[i].SetPosition(new Vector2(mBoundary.X, mMovingPlatforms0[i].Position.Y));
                }
            }

            int j = 0;
            for (j = 0; j < mMovingPlatforms1.Length; ++j)
            {
                // At 1.5 per call, this row moves almost twice as fast as the row at y 1400.
                mMovingPlatforms1[j].SetPosition(mMovingPlatforms1[j].Position + new Vector2(-1.5f, 0));

                if (mMovingPlatforms1[j].Position.X < 0)
                {
                    mMovingPlatforms1[j].SetPosition(new Vector2(mBoundary.X, mMovingPlatforms1[j].Position.Y));
                }
            }

            Vector2 start = new Vector2(890, 995);
            Vector2 start0 = new Vector2(710, 520);
            float radius = 185;
            Vector2[] positions = new Vector2[mMovingPlatforms2.Length];
            int p = 0;
            for (p = 0; p < positions.Length; ++p)
            {
                // The angle is in degrees: k × 1.8 plus 73 per ring index, because the integer
                // division 360 / 5 gives 72 and the + 1 is added after it. With k = 0, platform 0
                // sits at 0° and platform 4 at 292°. Since k grows by 0.2 per call, the ring turns
                // 0.36° per call and a full turn takes 1000 calls.
                float aT = this.k * 1.8f + (360 / positions.Length + 1) * p;
                // Sin gives the X offset and Cos gives the Y offset, scaled by 185. At 0° the
                // offset is (0, 185), and at 90° it is (185, 0).
                positions[p] = new Vector2((float)System.Math.Sin(MathHelper.ToRadians(aT)), (float)System.Math.Cos(MathHelper.ToRadians(aT))) * radius;
            }

            // The same offsets are applied around two centres, (890, 995) for mMovingPlatforms2
            // and (710, 520) for mMovingPlatforms3, so the two rings turn in step.
            mMovingPlatforms2[0].SetPosition(start + positions[0]);
            mMovingPlatforms2[1].SetPosition(start + positions[1]);
            mMovingPlatforms2[2].SetPosition(start + positions[2]);
            mMovingPlatforms2[3].SetPosition(start + positions[3]);
            mMovingPlatforms2[4].SetPosition(start + positions[4]);

            mMovingPlatforms3[0].SetPosition(start0 + positions[0]);
            mMovingPlatforms3[1].SetPosition(start0 + positions[1]);
            mMovingPlatforms3[2].SetPosition(start0 + positions[2]);
            mMovingPlatforms3[3].SetPosition(start0 + positions[3]);
            mMovingPlatforms3[4].SetPosition(start0 + positions[4]);
            k += 0.2f;

            float elapsedTime = (float)mGameTime.ElapsedGameTime.TotalSeconds;
            mGameTimer -= elapsedTime;
            // The cast truncates toward zero, so 349.7 is stored as 349 and -0.4 is stored as 0.
            mSettings["game_timer"] = (int)mGameTimer;

            //Game code
            //Arcade
            if (mGameMode == (int)GameMode.Normal)
            {
                //Check goal
                if (mGoal != null && mGoal.GetCollected())
                {
                    // Reaching the goal in Normal mode resets the goal and the players instead of
                    // ending play; only the timer ends this mode.
                    mGoal.Reset(); //re-use goal pawn.
                    GameLogic.ResetPlayers();
                }

                if (mGameTimer < 0)
                {
                    // While the timer stays below 0, this value is written again on every call.
                    mSettings["show_menus"] = (int)LevelMode.Acquire;
                }
            }
            //Time Trial
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                //check path
                if (mPathTarget != null && mPathTarget.Deleted)
                {
                    // After the coin for the last point (index 17) is deleted, mPathCount is 18,
                    // equal to Count, and the win is reported. mPathTarget stays the deleted coin,
                    // so this branch repeats on every later call.
                    if (mPathCount >= mTimeTrialPath.Count)
                    {
                        mSettings["show_menus"] = (int)LevelMode.TimeTrial; //win
                        //finish
                    }
                    else
                    {
                        // The post-increment spawns the current index and then advances it: with
                        // mPathCount at 1, point 1 is spawned and mPathCount becomes 2.
                        mPathTarget = new CoinPawn(mTimeTrialPath[mPathCount++], false, mResources);
                        AddPawn(mPathTarget);
                        mPlayer0.Target = mPathTarget;
                    }
                }

                if (mGameTimer < 0)
                {
                    // This check runs after the path check, so when the last coin and the timeout
                    // both happen in one call, show_menus ends as TimeTrialTimeout.
                    mSettings["show_menus"] = (int)LevelMode.TimeTrialTimeout;
                }
            }
            else if (mGameMode == (int)GameMode.Levels)
            {
                //check goal
                if (mGoal != null && mGoal.GetCollected())
                {
                    //for next level.
                    mSettings["lives"] = mPlayer0.Lives;
                    // story_iteration counts goals reached in this mode. When it reaches 2,
                    // show_menus is set to 6; any other count sets change_level to 0 instead.
                    mSettings["story_iteration"]++;

                    //Which board to go?
                    if (mSettings["story_iteration"] == 2)
                    {
                        mSettings["show_menus"] = 6;
                    }
                    else
                    {
                        mSettings["change_level"] = 0;
                    }
                }

                if (mPlayer0.Lives <= 0)
                {
                    // This check runs after the goal check, so if both hold in one call,
                    // show_menus ends as StoryGameOver.
                    mSettings["show_menus"] = (int)LevelMode.StoryGameOver;
                }
            }
            base.Update(mGameTime, mParticleManager, mResources, mSettings);
        }

        /// <summary>
        /// Draw the level foreground geometry.
        /// </summary>
        /// <param name="mSpriteBatch"></param>
        /// <param name="mResources"></param>
        /// <param name="mCamera"></param>
        public override void DrawForeground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            // With Deferred sorting, sprites are drawn in the order they are submitted. Pawns go
            // first, so the foreground art and platforms from DrawLevel, and anything base adds,
            // are drawn over them.
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            DrawPawns(mSpriteBatch, Vector2.Zero, new Vector2(1.0f), 1.0f, mCamera, mResources);
            DrawLevel(mSpriteBatch, mResources, mCamera);
            base.DrawForeground(mSpriteBatch, mResources, mCamera);
            mSpriteBatch.End();
        }

        /// <summary>
        /// Draw the level background. (Background traps)
        /// </summary>
        /// <param name="mSpriteBatch"></param>
        /// <param name="mResources"></param>
        /// <param name="mCamera"></param>
        public override void DrawBackground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {            
            // The white clear shows through wherever the background texture doesn't cover. Trees
            // are drawn before ladders, so the ladders appear on top.
            mSpriteBatch.GraphicsDevice.Clear(Color.White);
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            
            DrawTrees(mSpriteBatch, mResources, mCamera);
            DrawLadders(mSpriteBatch, mResources, mCamera);
            
            mSpriteBatch.End();

            // base runs only after End, so none of this batch's sprites are still pending when it
            // draws.
            base.DrawBackground(mSpriteBatch, mResources, mCamera);
        }

        /// <summary>
        /// Draw background processing.
        /// </summary>
        /// <param name="mSpriteBatch"></param>
        /// <param name="mResources"></param>
        /// <param name="mCamera"></param>
        public override void DrawPreProcess(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {

        }

        /// <summary>
        /// Draws the foreground art at the world origin, then each platform block at its current
        /// Position, then two border sprites. All platforms share one origin, half of (Width + 5,
        /// Height), and one scale, so a 300 × 80 texture would get origin (152.5, 40) and be drawn
        /// at 180 × 41.6.
        /// </summary>
        private void DrawLevel(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            //Geometry
            mCamera.DrawSprite(mSpriteBatch, mForegroundTexture, Vector2.Zero, Color.White, 0, new Vector2(0, 0), Vector2.One, SpriteEffects.None, 1.0f);

            //moving platforms
            Vector2 platformOrigin = new Vector2(mPlatform.Width + 5, mPlatform.Height) / 2;
            Vector2 scale = new Vector2(0.6f, 0.52f);
            mCamera.DrawSprite(mSpriteBatch, mPlatform, mMovingPlatform0.Position, Color.White, 0, platformOrigin, scale, SpriteEffects.None, 1.0f);

            for (int i = 0; i < mMovingPlatforms0.Length; ++i)
            {
                mCamera.DrawSprite(mSpriteBatch, mPlatform, mMovingPlatforms0[i].Position, Color.White, 0, platformOrigin, scale, SpriteEffects.None, 1.0f);
            }

            for (int i = 0; i < mMovingPlatforms0.Length; ++i)
            {
                mCamera.DrawSprite(mSpriteBatch, mPlatform, mMovingPlatforms0[i].Position, Color.White, 0, platformOrigin, scale, SpriteEffects.None, 1.0f);
            }

            for (int i = 0; i < mMovingPlatforms1.Length; ++i)
            {
                mCamera.DrawSprite(mSpriteBatch, mPlatform, mMovingPlatforms1[i].Position, Color.White, 0, platformOrigin, scale, SpriteEffects.None, 1.0f);
            }

            for (int i = 0; i < mMovingPlatforms2.Length; ++i)
            {
                mCamera.DrawSprite(mSpriteBatch, mPlatform, mMovingPlatforms2[i].Position, Color.White, 0, platformOrigin, scale, SpriteEffects.None, 1.0f);
            }

            for (int i = 0; i < mMovingPlatforms3.Length; ++i)
            {
                mCamera.DrawSprite(mSpriteBatch, mPlatform, mMovingPlatforms3[i].Position, Color.White, 0, platformOrigin, scale, SpriteEffects.None, 1.0f);
            }

            //borders            
            mCamera.DrawSprite(mSpriteBatch, mBorderTexture, new Vector2(430, -200), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, 1.0f);
            // The borders sit at x 430 and at 500 units left of the level's right edge, both at y
            // -200. The right one follows mBoundary, so it shifts with the foreground texture's
            // width.
            mCamera.DrawSprite(mSpriteBatch, mBorderTexture, new Vector2(mBoundary.X - 500, -200), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, 1.0f);
        }

        /// <summary>
        /// Centres the background texture on the middle of the level by placing its own centre at
        /// mBoundary / 2, scaled 1.8 with layer depth 2.0.
        /// </summary>
        private void DrawTrees(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            //Geometry            
            Vector2 p1 = mBoundary / 2;
            Vector2 origin = new Vector2(mBackgroundTexture.Width, mBackgroundTexture.Height) / 2;
            mCamera.DrawSprite(mSpriteBatch, mBackgroundTexture, p1, Color.White, 0, origin, new Vector2(1.8f), SpriteEffects.None, 2.0f);                       
        }

        /// <summary>
        /// Draws one ladder sprite centred on the Position of each trigger area, one for every
        /// entry in mLadders.
        /// </summary>
        private void DrawLadders(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            //Ladders
            Vector2 origin = new Vector2(mLadder.Width, mLadder.Height) / 2;
            for (int i = 0; i < mLadders.Length; ++i)
            {
                mCamera.DrawSprite(mSpriteBatch, mLadder, mLadders[i].Position, Color.White, 0, origin, new Vector2(1.0f), SpriteEffects.None, 1.0f);
            }
        }

        /// <summary>
        /// Uses the same centring as DrawTrees, but with the sky texture scaled 4.8 and layer depth
        /// 4.0.
        /// </summary>
        private void DrawSky(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            //Geometry            
            Vector2 p1 = mBoundary / 2;
            Vector2 origin = new Vector2(mSkyTexture.Width, mSkyTexture.Height) / 2;
            mCamera.DrawSprite(mSpriteBatch, mSkyTexture, p1, Color.White, 0, origin, new Vector2(4.8f), SpriteEffects.None, 4.0f);            
        }
    }
}
