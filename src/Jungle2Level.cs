/*
 * Builds and runs a jungle stage. The constructor lays out fixed collision shapes, four moving
 * platforms, eight ladder trigger areas and a fifteen-point time-trial route. Initalize creates
 * the players through StartGame and then adds the pawns for the chosen game mode. Each Update bobs
 * the moving platforms on sine curves, counts the game timer down and writes results into the
 * shared settings dictionary, which is how the level asks the rest of the game to show a menu or
 * change level. GetResources must run before drawing, and when mXBox is set DrawPreProcess builds
 * a light image in two render targets that DrawBackground adds over the background.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using KittyRun.Scenes.Main;
using Microsoft.Xna.Framework.Graphics;
namespace KittyRun
{
    /// <summary>
    /// Level state comes from three places: the constructor fills geometry, ladders and the path,
    /// Initalize and StartGame fill the players, goal and timer, and GetResources fills the
    /// textures, effects and render targets.
    /// </summary>
    class Jungle2Level : PetsLevel
    {
        Texture2D mForegroundTexture;
        Texture2D mBackgroundTexture;
        Texture2D mLadder;
        
        Texture2D mSkyTexture;

        Texture2D mIcePlatform;
        /// <summary>
        /// Seconds left in the round. Initalize sets it per mode (350 normal, 650 time trial, -1
        /// story levels), and Update reduces it by elapsed game time.
        /// </summary>
        float mGameTimer;

        Effect mVolumeLightEffect;
        Effect mColorMultiply;

        /// <summary>
        /// A receives the scene drawn in DrawPreProcess. B receives A run through the volume-light
        /// effect, and DrawBackground later adds B onto the background.
        /// </summary>
        RenderTarget2D mRenderTargetA;
        RenderTarget2D mRenderTargetB;

        /// <summary>
        /// The moving platforms are created at the origin, and Update gives them real positions
        /// each frame. They are kept as fields so DrawLevel can draw the ice texture at each one's
        /// current position.
        /// </summary>
        private Block mMovingPlatform0;
        private Block mMovingPlatform1;
        private Block mMovingPlatform2;
        private Block mMovingPlatform3;
        /// <summary>
        /// Gates the render-target light passes in DrawPreProcess and DrawBackground; the
        /// constructor sets it to true.
        /// </summary>
        private bool mXBox;

        /// <summary>
        /// Player slots 0 to 3 map to the settings player_1 to player_4, and a slot stays null when
        /// its setting is -1. mPlayer0 is the only slot the mode logic reads after setup.
        /// </summary>
        PlayerPawn mPlayer0;
        PlayerPawn mPlayer1;
        PlayerPawn mPlayer2;
        PlayerPawn mPlayer3;
        /// <summary>
        /// Ordered coin positions for the time trial. mPathCount is the index of the next point to
        /// spawn, so it runs one ahead of the coin currently on screen.
        /// </summary>
        List<Vector2> mTimeTrialPath;
        int mPathCount;

        /// <summary>
        /// The single time-trial coin in play; Update watches its Deleted flag to advance along the
        /// path.
        /// </summary>
        CoinPawn mPathTarget;

        GoalPawn mGoal;

        /// <summary>
        /// Ladder trigger areas, kept so DrawLadders can draw a ladder sprite at each area's
        /// position.
        /// </summary>
        Area[] mLadders = new Area[8];
        
        public Jungle2Level()
        {
                this.mXBox = true;
            
            mXBox = true;
            
            // Take each position as a shape's centre, as the ladder sprites are centred on their
            // areas. On that reading the floor spans x 0 to 2700 and its top is at y 1842 - 47 =
            // 1795.
            AddGeometry(new Block(new Vector2(1350, 1842), new Vector2(2700, 94), 1.0f));

            //sides
            AddGeometry(new Block(new Vector2(2864, 631), new Vector2(330, 5070), 1.0f));
            // The left wall spans x 170 to 500 and the right wall 2699 to 3029, each 5070 tall
            // around y 631.
            AddGeometry(new Block(new Vector2(335, 631), new Vector2(330, 5070), 1.0f));

            //ice platform
            AddGeometry(new Block(new Vector2(1350-386, 1586), new Vector2(1150, 80), 1.0f));
            // The block above spans x 389 to 1539. This radius-40 circle, whose diameter equals
            // the block's height of 80, caps its right end. The right-hand block below spans 1679
            // to 2869 with its circle at 1689, which leaves the gap where ladder 0 at x 1610 rises
            // from the floor.
            AddGeometry(new Circle(new Vector2(1350+183, 1586), 40, 1.0f));
            
            AddGeometry(new Block(new Vector2(1350+924,1586), new Vector2(1190,80), 1.0f));
            AddGeometry(new Circle(new Vector2(1350+339,1586), 40, 1.0f));

            

            // The y 1336 tier follows the same pattern, with blocks 78 tall and radius-39 circles
            // at the ledge ends beside each gap.
            AddGeometry(new Block(new Vector2(1350-710,1336), new Vector2(498,78), 1.0f));
            AddGeometry(new Circle(new Vector2(1350-461,1336), 39, 1.0f));

            AddGeometry(new Block(new Vector2(1350+250, 1336), new Vector2(1146, 78), 1.0f));
            AddGeometry(new Circle(new Vector2(1350-315,1336), 39, 1.0f));

            // 1041 + 1132 = 2173 caps the right end of the middle block, which spans 1027 to 2173;
            // the circle at 1350 - 315 = 1035 caps its left end.
            AddGeometry(new Circle(new Vector2(1041+1132,1336), 39, 1.0f));
            AddGeometry(new Block(new Vector2(2530, 1336), new Vector2(418, 78), 1.0f));
            AddGeometry(new Circle(new Vector2(2321,1336), 39, 1.0f));
            
            // On the y 1088 tier the left block spans 235 to 1535 and the right block 1675 to
            // 2705. Each is capped by a circle at the inner end of the gap between them.
            AddGeometry(new Block(new Vector2(885,1088), new Vector2(1300, 80), 1.0f));
            AddGeometry(new Circle(new Vector2(1532,1088), 39, 1.0f));
            AddGeometry(new Block(new Vector2(2190,1088), new Vector2(1030, 78), 1.0f));
            AddGeometry(new Circle(new Vector2(1679,1088), 39, 1.0f));

            

            // Two pillars, 80 by 380, stand at x 1376 and 1850 and span y 380 to 760, with circles
            // near their tops at y 400. The 490-wide ledge at y 801 spans x 1365 to 1855, between
            // them and just under them.
            AddGeometry(new Block(new Vector2(1850,570), new Vector2(80, 380), 1.0f));
            AddGeometry(new Block(new Vector2(1376,570), new Vector2(80, 380), 1.0f));

            AddGeometry(new Block(new Vector2(1350+260, 801), new Vector2(490, 80), 1.0f));

            AddGeometry(new Circle(new Vector2(1850,400), 40, 1.0f));
            AddGeometry(new Circle(new Vector2(1376,400), 40, 1.0f));

            // Each moving platform is 170 by 40 and starts at position zero.
            mMovingPlatform0 = new Block(new Vector2(0), new Vector2(170, 40), 1.0f);
            mMovingPlatform1 = new Block(new Vector2(0), new Vector2(170, 40), 1.0f);
            mMovingPlatform2 = new Block(new Vector2(0), new Vector2(170, 40), 1.0f);
            mMovingPlatform3 = new Block(new Vector2(0), new Vector2(170, 40), 1.0f);
            AddGeometry(mMovingPlatform0);
            AddGeometry(mMovingPlatform1);
            AddGeometry(mMovingPlatform2);
            AddGeometry(mMovingPlatform3);
            // Each ladder is a 14 by 275 area tagged "ladder". Ladder 0 at y 1670 covers 1532.5 to
            // 1807.5, reaching from the floor top up past the y 1586 ledges.
            mLadders[0] = new Area(new Vector2(1610, 1670), new Vector2(14, 275), "ladder");
            mLadders[1] = new Area(new Vector2(962, 1428), new Vector2(14, 275), "ladder");
            mLadders[2] = new Area(new Vector2(2245, 1428), new Vector2(14, 275), "ladder");
            mLadders[3] = new Area(new Vector2(1606, 1172), new Vector2(14, 275), "ladder");
            mLadders[4] = new Area(new Vector2(2245, 612), new Vector2(14, 275), "ladder");
            mLadders[5] = new Area(new Vector2(920, 612), new Vector2(14, 275), "ladder");
            // Ladders 6 and 7 share x 1761 and overlap (509.5 to 784.5 and 349.5 to 624.5), which
            // makes one continuous climb from 349.5 to 784.5.
            mLadders[6] = new Area(new Vector2(1761, 647), new Vector2(14, 275), "ladder");
            mLadders[7] = new Area(new Vector2(1761, 487), new Vector2(14, 275), "ladder");
            AddTrigger(mLadders[0]);
            AddTrigger(mLadders[1]);
            AddTrigger(mLadders[2]);
            AddTrigger(mLadders[3]);
            AddTrigger(mLadders[4]);
            AddTrigger(mLadders[5]);
            AddTrigger(mLadders[6]);
            AddTrigger(mLadders[7]);

            mTimeTrialPath = new List<Vector2>();
            // The path has fifteen points, so the run ends after the coin at index 14 is taken.
            mTimeTrialPath.Add(new Vector2(1962.741f,1514.0f));
            mTimeTrialPath.Add(new Vector2(1296.751f,1514.0f));
            mTimeTrialPath.Add(new Vector2(982.3254f,1215.304f));
            mTimeTrialPath.Add(new Vector2(1412.392f,1265.0f));
            mTimeTrialPath.Add(new Vector2(1372.057f,1016.0f));
            mTimeTrialPath.Add(new Vector2(1008.293f,1016.0f));
            mTimeTrialPath.Add(new Vector2(894.5081f,376.2153f));
            mTimeTrialPath.Add(new Vector2(1106.215f,379.1161f));
            mTimeTrialPath.Add(new Vector2(1373.654f,256.0115f));
            mTimeTrialPath.Add(new Vector2(2208.913f,382.5572f));
            mTimeTrialPath.Add(new Vector2(2468.866f,907.9464f));
            mTimeTrialPath.Add(new Vector2(2108.543f,1017.0f));
            mTimeTrialPath.Add(new Vector2(1612.744f,1209.542f));
            mTimeTrialPath.Add(new Vector2(1615.628f,1469.139f));
            mTimeTrialPath.Add(new Vector2(1347.602f,1763.0f));

        }
        /// <summary>
        /// Order matters here: StartGame must create mPlayer0 before the mode branches run, because
        /// the time trial assigns mPlayer0.Target and the story ghost targets mPlayer0.
        /// </summary>
        public override void Initalize(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            base.Initalize(mSettings, mWorld, mCamera, mControlManagers,mResources);
            AudioManager.SetSong(5);
            // k drives the platform sine curves. At k = 0 both sin(0) and sin(180°) are 0, so
            // every platform starts at its centre height.
            k = 0;
            mCamera.MaxZoom = 3.2f;
            mCamera.SetBorders(-70, -200, 20, 20);
            
            StartGame(mSettings, mWorld, mCamera, mControlManagers,mResources);

            // mGameMode is inherited and is compared against the same GameMode values that
            // StartGame reads from the game_mode setting.
            if (mGameMode == (int)GameMode.Normal)
            {
                mGameTimer = 350;
                mGoal = new GoalPawn(new Vector2(1350 + 262, 800 - 195), mResources);
                AddPawn(mGoal);
                AddCoinGroup(new Vector2(1010, 1010),mResources);
                AddCoinGroup(new Vector2(2100, 1010), mResources);
                AddCoinGroup(new Vector2(2400, 1268), mResources);
                AddCoinGroup(new Vector2(660, 1268), mResources);

                AddPowerUps(mResources);

            }
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                // The first coin is placed at path index 0, and mPathCount starts at 1, the next
                // index to spawn.
                mGameTimer = 650;
                mPathTarget = new CoinPawn(mTimeTrialPath[0], false, mResources);
                mPlayer0.Target = mPathTarget;
                AddPawn(mPathTarget);
                mPathCount = 1;
            }
            else if (mGameMode == (int)GameMode.Levels)
            {
                // No timer check exists for this mode in Update, so story levels have no time
                // limit even though the timer keeps counting down.
                mGameTimer = -1;
                mGoal = new GoalPawn(new Vector2(1350 + 262, 800 - 195), mResources);
                AddPawn(mGoal);
                AddPowerUps(mResources);
                // The ghost chasing the player appears only on repeat runs, when story_iteration
                // is above zero.
                if (mSettings["story_iteration"] > 0)
                {
                    GhostPawn n = new GhostPawn(new Vector2(1000, 1221), mResources);
                    n.Target = mPlayer0;
                    AddPawn(n);
                }
            }

            // The ball spikes, traps and buttons from here on are added in every mode.
            Pawn ballSpikes0 = new BallSpikesPawn(new Vector2(1350+26, 800 + 144), mResources);
            Pawn ballSpikes1 = new BallSpikesPawn(new Vector2(1350 + 500, 800 + 144), mResources);
            Pawn ballSpikes2 = new BallSpikesPawn(new Vector2(1350 - 74, 1350 + 85), mResources);
            Pawn ballSpikes3 = new BallSpikesPawn(new Vector2(1350 + 600, 1350 + 85), mResources);

            AddPawn(ballSpikes0);
            AddPawn(ballSpikes1);
            AddPawn(ballSpikes2);
            AddPawn(ballSpikes3);

            Trap0Pawn trap0 = new Trap0Pawn(new Vector2(500, 906), mResources);
            Trap0Pawn trap1 = new Trap0Pawn(new Vector2(2697, 906), mResources);
            Trap0Pawn trap2 = new Trap0Pawn(new Vector2(500, 1230), mResources);
            Trap0Pawn trap3 = new Trap0Pawn(new Vector2(2697, 1230), mResources);
            ButtonPawn button0 = new ButtonPawn(new Vector2(710, 1010), mResources);
            ButtonPawn button1 = new ButtonPawn(new Vector2(2480, 1010), mResources);
            ButtonPawn button2 = new ButtonPawn(new Vector2(610,1515), mResources);
            ButtonPawn button3 = new ButtonPawn(new Vector2(2580, 1515), mResources);

            // Left-side traps at x 500 point +x and right-side traps at x 2697 point -x, so each
            // faces the middle of the stage.
            trap0.Direction = new Vector2(1,0);
            trap1.Direction = new Vector2(-1,0);
            trap2.Direction = new Vector2(1, 0);
            trap3.Direction = new Vector2(-1, 0);

            trap0.Magnitude = 300f;
            trap1.Magnitude = 300f;
            trap2.Magnitude = 300f;
            trap3.Magnitude = 300f;

            // Each trap is linked to exactly one button, and the link is set before either pawn is
            // added.
            trap0.Button = button0;
            trap1.Button = button1;
            trap2.Button = button2;
            trap3.Button = button3;

            AddPawn(trap0);
            AddPawn(trap1);
            AddPawn(trap2);
            AddPawn(trap3);
            AddPawn(button2);
            AddPawn(button3);
            AddPawn(button0);
            AddPawn(button1);

         

        }
        /// <summary>
        /// Adds eight power-ups at fixed spots. It is called in Normal and Levels modes only, not
        /// in the time trial.
        /// </summary>
        private void AddPowerUps(ResourceLibrary mResources)
        {
            Pawn powerUp0 = new PowerUpPawn(new Vector2(710, 800), mResources);
            Pawn powerUp1 = new PowerUpPawn(new Vector2(2480,800), mResources);
            Pawn powerUp2 = new PowerUpPawn(new Vector2(1606,910), mResources);
            Pawn powerUp3 = new PowerUpPawn(new Vector2(710, 1719), mResources);
            Pawn powerUp4 = new PowerUpPawn(new Vector2(2480, 1719), mResources);
            Pawn powerUp5 = new PowerUpPawn(new Vector2(1607.669f,1434.36f), mResources);
            Pawn powerUp6 = new PowerUpPawn(new Vector2(2426.829f,1514), mResources);
            Pawn powerUp7 = new PowerUpPawn(new Vector2(805.7595f,1514), mResources);
            AddPawn(powerUp0);
            AddPawn(powerUp1);
            AddPawn(powerUp2);
            AddPawn(powerUp3);
            AddPawn(powerUp4);
            AddPawn(powerUp5);
            AddPawn(powerUp6);
            AddPawn(powerUp7);
            
            
        }
        /// <summary>
        /// Places five coins as a small pyramid relative to v. With v = (1010, 1010) the bottom row
        /// lands at x 1010, 1090 and 1170 on y 1010, and the upper pair lands at (1050, 960) and
        /// (1130, 960), above the gaps between them.
        /// </summary>
        private void AddCoinGroup(Vector2 v, ResourceLibrary mResources)
        {
            //Coin setup
            Pawn coin0 = new CoinPawn(v, true,mResources);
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
        /// Each slot setting holds a PawnType value, or -1 for an empty slot. Kitty, Doggy and
        /// Bunny get their own pawns, and any other value falls back to a lizard. The dictionary
        /// indexer throws KeyNotFoundException if a key it reads is missing.
        /// </summary>
        public void StartGame(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {



            if (mSettings["game_mode"] == (int)GameMode.Normal)
            {
                if (mSettings["player_1"] != -1)
                {
                    // The four slots start on the floor at y 1720, at x 1408, 1753, 1300 and 2060.
                    Vector2 position = new Vector2(1408, 1720);
                    if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Kitty)
                    {
                        mPlayer0 = new KittyPawn(position, mResources);
                    }
                    else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Doggy)
                    {
                        mPlayer0 = new DogPawn(position, mResources);
                    }
                    else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Bunny)
                    {
                        mPlayer0 = new BunnyPawn(position, mResources);
                    }
                    else
                    {
                        mPlayer0 = new LizardPawn(position, mResources);
                    }
                    // In Normal mode, slot n uses control manager n.
                    mPlayer0.SetControlManager(mControlManagers[0]);
                    mPlayer0.Profile = mSettings["player_1"];
                    AddPawn(mPlayer0);
                    mCamera.SetTarget(mPlayer0);
                    GameLogic.AddPlayer(mPlayer0);

                }

                //Joining player 2
                if (mSettings["player_2"] != -1)
                {
                    Vector2 position = new Vector2(1753,1720);
                    if (mSettings["player_2"] == (int)PlayerPawn.PawnType.Kitty)
                    {
                        mPlayer1 = new KittyPawn(position, mResources);
                    }
                    else if (mSettings["player_2"] == (int)PlayerPawn.PawnType.Doggy)
                    {
                        mPlayer1 = new DogPawn(position, mResources);
                    }
                    else if (mSettings["player_2"] == (int)PlayerPawn.PawnType.Bunny)
                    {
                        mPlayer1 = new BunnyPawn(position, mResources);
                    }
                    else
                    {
                        mPlayer1 = new LizardPawn(position, mResources);
                    }
                    mPlayer1.SetControlManager(mControlManagers[1]);
                    mPlayer1.Profile = mSettings["player_2"];
                    // Only player 2 is turned to face left.
                    mPlayer1.SetFaceLeft();
                    AddPawn(mPlayer1);
                    mCamera.SetTarget(mPlayer1);
                    GameLogic.AddPlayer(mPlayer1);
                }
                //Joining player 3
                if (mSettings["player_3"] != -1)
                {
                    Vector2 position = new Vector2(1300 , 1720);
                    if (mSettings["player_3"] == (int)PlayerPawn.PawnType.Kitty)
                    {
                        mPlayer2 = new KittyPawn(position, mResources);
                    }
                    else if (mSettings["player_3"] == (int)PlayerPawn.PawnType.Doggy)
                    {
                        mPlayer2 = new DogPawn(position, mResources);
                    }
                    else if (mSettings["player_3"] == (int)PlayerPawn.PawnType.Bunny)
                    {
                        mPlayer2 = new BunnyPawn(position, mResources);
                    }
                    else
                    {
                        mPlayer2 = new LizardPawn(position, mResources);
                    }
                    mPlayer2.SetControlManager(mControlManagers[2]);
                    mPlayer2.Profile = mSettings["player_3"];
                    AddPawn(mPlayer2);
                    mCamera.SetTarget(mPlayer2);
                    GameLogic.AddPlayer(mPlayer2);
                }
                //Joining player 4
                if (mSettings["player_4"] != -1)
                {
                    Vector2 position = new Vector2(2060, 1720);
                    if (mSettings["player_4"] == (int)PlayerPawn.PawnType.Kitty)
                    {
                        mPlayer3 = new KittyPawn(position, mResources);
                    }
                    else if (mSettings["player_4"] == (int)PlayerPawn.PawnType.Doggy)
                    {
                        mPlayer3 = new DogPawn(position, mResources);
                    }
                    else if (mSettings["player_4"] == (int)PlayerPawn.PawnType.Bunny)
                    {
                        mPlayer3 = new BunnyPawn(position, mResources);
                    }
                    else
                    {
                        mPlayer3 = new LizardPawn(position, mResources);
                    }
                    mPlayer3.SetControlManager(mControlManagers[3]);
                    mPlayer3.Profile = mSettings["player_4"];
                    AddPawn(mPlayer3);
                    mCamera.SetTarget(mPlayer3);
                    GameLogic.AddPlayer(mPlayer3);
                }
            }
            else if (mSettings["game_mode"] == (int)GameMode.TimeTrial || mSettings["game_mode"] == (int)GameMode.Levels)
            {
                Vector2 position = new Vector2(1408, 1720);
                // The single player uses the controller chosen in main_controller rather than
                // index 0.
                int controllerNumber = mSettings["main_controller"];
                if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Kitty)
                {
                    mPlayer0 = new KittyPawn(position, mResources);
                }
                else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Doggy)
                {
                    mPlayer0 = new DogPawn(position, mResources);
                }
                else if (mSettings["player_1"] == (int)PlayerPawn.PawnType.Bunny)
                {
                    mPlayer0 = new BunnyPawn(position, mResources);
                }
                else
                {
                    mPlayer0 = new LizardPawn(position, mResources);
                }
                mPlayer0.Profile = mSettings["player_1"];
                mPlayer0.SetControlManager(mControlManagers[controllerNumber]);
                AddPawn(mPlayer0);
                mCamera.SetTarget(mPlayer0);
                GameLogic.AddPlayer(mPlayer0);
            }
            // Lives are carried between story levels through the lives setting, and Update writes
            // them back when the goal is collected.
            if (mSettings["game_mode"] == (int)GameMode.Levels)
            {
                mPlayer0.Lives = mSettings["lives"];
            }
        }
        /// <summary>
        /// Must run before any Draw method, since it loads every texture, effect and render target
        /// they use. It also sets mBoundary to the foreground texture's size, which DrawSky and
        /// DrawTrees use to find the level centre; this happens before base.GetResources runs.
        /// </summary>
        public override void GetResources(ResourceLibrary mResources)
        {
            mIcePlatform = mResources.GetTexture("jungle_platform");

            mRenderTargetA = mResources.GetRenderTarget("target_a");
            mRenderTargetB = mResources.GetRenderTarget("target_b");
            mVolumeLightEffect = mResources.GetEffect("VolumeLight");
            mColorMultiply = mResources.GetEffect("ColorMultiply");

            mForegroundTexture = mResources.GetTexture("layout2_front");
            mLadder = mResources.GetTexture("ladder_jungle");
            mBackgroundTexture = mResources.GetTexture("jungle0");
            mSkyTexture = mResources.GetTexture("sky0");
            mBoundary = new Vector2(mForegroundTexture.Width, mForegroundTexture.Height);
            base.GetResources(mResources);

        }

        /// <summary>
        /// Platform animation counter. It advances by a fixed 1.2 per Update rather than by elapsed
        /// time, so platform speed follows the update rate.
        /// </summary>
        float k;
        
        public override void Update(GameTime mGameTime, ParticleManager mParticleManager, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            float strength = 130;
            // For the outer platforms the angle k * 0.5 degrees rises 0.6 per update, one full
            // cycle every 600 updates, swinging 130 either side of y 830. For example, at k = 150
            // the angle is 75°, sin is about 0.966, and the platform sits near y 955.6.
            float yOffset = (float)Math.Sin(MathHelper.ToRadians(k * .5f)) * strength;
            Vector2 newPosition = new Vector2(710, 830 + yOffset);

            mMovingPlatform0.SetPosition(newPosition);

            // For the inner platforms the angle k * 0.25 + 180 rises 0.3 per update (1200 updates
            // per cycle), with amplitude 32.5 around y 400. The 180-degree shift makes the sine go
            // negative first, so these move toward smaller y while the outer pair moves toward
            // larger y.
            float yOffset2 = (float)Math.Sin(MathHelper.ToRadians(k * .25f + 180)) * (strength * .25f);
            Vector2 newPosition2 = new Vector2(1110, 400 + yOffset2);
            mMovingPlatform1.SetPosition(newPosition2);

            // Platform 2 repeats platform 0's motion at x 2480, and platform 3 below repeats
            // platform 1's at x 2035.
            float yOffset3 = (float)Math.Sin(MathHelper.ToRadians(k * .5f)) * strength;
            Vector2 newPosition3 = new Vector2(2480, 830 + yOffset3);
            mMovingPlatform2.SetPosition(newPosition3);

            float yOffset4 = (float)Math.Sin(MathHelper.ToRadians(k * .25f + 180)) * (strength * .25f);
            Vector2 newPosition4 = new Vector2(2035, 400 + yOffset4);
            mMovingPlatform3.SetPosition(newPosition4);
            k += 1.2f;
            // The timer uses real elapsed seconds, unlike k.
            float pElapsed = (float)mGameTime.ElapsedGameTime.TotalSeconds;
            mGameTimer -= pElapsed;
            // The cast truncates toward zero, so a timer at -0.4 is published as 0 even though the
            // timeout checks below already fire.
            mSettings["game_timer"] = (int)mGameTimer;
            if (mGameMode == (int)GameMode.Normal)
            {

                if (mGoal != null)
                {
                    if (mGoal.GetCollected() == true)
                    {
                        // In Normal mode, collecting the goal resets the goal and all players
                        // instead of ending the round; only the timer ends the round.
                        mGoal.Reset();

                        GameLogic.ResetPlayers();
                        
                    }

                }
                if (mGameTimer < 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.Acquire;
                }
            }
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                if (mPathTarget != null)
                {
                    if (mPathTarget.Deleted == true)
                    {
                        // After the coin at index 14 is taken, mPathCount is 15, equal to the path
                        // length, so the finish menu is requested. mPathTarget stays deleted, so
                        // this request repeats on every later update.
                        if (mPathCount >= mTimeTrialPath.Count)
                        {
                            mSettings["show_menus"] = (int)LevelMode.TimeTrial;
                        }
                        else
                        {
                            // The post-increment spawns the point at the current index and then
                            // moves the index on, for example from 1 to 2.
                            mPathTarget = new CoinPawn(mTimeTrialPath[mPathCount++], false, mResources);
                            AddPawn(mPathTarget);
                            mPlayer0.Target = mPathTarget;
                        }
                    }
                }
                // This check runs after the path check, so if the last coin is taken in the same
                // update that the timer drops below zero, TimeTrialTimeout overwrites TimeTrial.
                if (mGameTimer < 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.TimeTrialTimeout;
                }
            }
            else if (mGameMode == (int)GameMode.Levels)
            {
                if (mGoal != null)
                {
                    if (mGoal.GetCollected() == true)
                    {
                        
                        // Lives are saved before change_level is set, so the next level's
                        // StartGame can restore them.
                        mSettings["lives"] = mPlayer0.Lives;
                        mSettings["change_level"] = 3;
                    }

                }
                // This check runs on every update, including the one that collected the goal.
                if (mPlayer0.Lives <= 0)
                {

                    mSettings["show_menus"] = (int)LevelMode.StoryGameOver;
                }
            }
            // The base update runs last, after the platforms are moved and the settings are
            // written.
            base.Update(mGameTime, mParticleManager, mResources, mSettings);
        }
      
        /// <summary>
        /// With Deferred sorting, sprites are drawn in call order, so the foreground art from
        /// DrawLevel is drawn over the pawns.
        /// </summary>
        public override void DrawForeground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            DrawPawns(mSpriteBatch, Vector2.Zero, new Vector2(1f), 1f, mCamera, mResources);
            DrawLevel(mSpriteBatch, mResources, mCamera);
            base.DrawForeground(mSpriteBatch, mResources, mCamera);

            mSpriteBatch.End();
        }
        /// <summary>
        /// Draws sky, trees and ladders, then, when mXBox is set, adds render target B on top with
        /// additive blending so the light image brightens what lies under it. B must already hold
        /// this frame's image from DrawPreProcess.
        /// </summary>
        public override void DrawBackground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            DrawSky(mSpriteBatch, mResources, mCamera);
            DrawTrees(mSpriteBatch, mResources, mCamera);
            DrawLadders(mSpriteBatch, mResources, mCamera);
            mSpriteBatch.End();
            if (this.mXBox == true)
            {
                mSpriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);
                mSpriteBatch.Draw(mRenderTargetB.GetTexture(), Vector2.Zero, Color.White);
                mSpriteBatch.End();
            }
            base.DrawBackground(mSpriteBatch, mResources, mCamera);
        }
        /// <summary>
        /// Runs the two offscreen passes that feed DrawBackground, and leaves the back buffer as
        /// the render target when done.
        /// </summary>
        public override void DrawPreProcess(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            if (this.mXBox == true)
            {
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mRenderTargetA);
                //draw sky
                mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
                DrawSky(mSpriteBatch, mResources, mCamera);
                mSpriteBatch.End();
                //draw trees, ladders, and level foreground
                mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                // Trees, ladders and level art are drawn with the multiplier set to 0, while the
                // sky before them is drawn without the effect.
                mColorMultiply.Parameters["multiplier"].SetValue((int)0);
                mColorMultiply.Begin();
                mColorMultiply.Techniques[0].Passes[0].Begin();
                DrawTrees(mSpriteBatch, mResources, mCamera);
                DrawLadders(mSpriteBatch, mResources, mCamera);
                DrawLevel(mSpriteBatch, mResources, mCamera);
                mColorMultiply.Techniques[0].Passes[0].End();
                mColorMultiply.End();

                mSpriteBatch.End();
                // Switching away from A makes its texture readable for the next pass.
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mRenderTargetB);
                // Blend mode None writes the processed pixels over B's clear color instead of
                // mixing with it.
                mSpriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);

                mSpriteBatch.GraphicsDevice.Clear(Color.LightCoral);

                // The light source is set to 0.5 on both axes of the screen position the effect
                // reads.
                mVolumeLightEffect.Parameters["ScreenLightPos"].SetValue(new Vector2(.5f));
                mVolumeLightEffect.Begin();
                mVolumeLightEffect.Techniques[0].Passes[0].Begin();

                mSpriteBatch.Draw(mRenderTargetA.GetTexture(), Vector2.Zero, Color.White);

                mVolumeLightEffect.Techniques[0].Passes[0].End();
                mVolumeLightEffect.End();

                mSpriteBatch.End();
                // Restores the back buffer so later draws go to the screen.
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, (RenderTarget2D)null);
            }

                





        }

        private void DrawLevel(SpriteBatch mSpriteBatch, ResourceLibrary mResources,Camera mCamera)
        {
            // The foreground texture is drawn at the world origin at full scale, and its size also
            // defines mBoundary.
            mCamera.DrawSprite(mSpriteBatch, mForegroundTexture, Vector2.Zero, Color.White, 0f, Vector2.Zero, new Vector2(1), SpriteEffects.None, 1f);

            // The origin's x is (width - 23) / 2, which is 11.5 texture pixels left of centre. The
            // ice sprite therefore sits about 11.5 * 0.51 ≈ 5.9 world units to the right of the
            // platform position.
            Vector2 iceOrigin = new Vector2(mIcePlatform.Width - 23, mIcePlatform.Height) / 2.0f;
            Vector2 iceScale = new Vector2(0.51f, 0.46f);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform0.Position, Color.White, 0, iceOrigin, iceScale, SpriteEffects.None, 1.0f);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform1.Position, Color.White, 0, iceOrigin, iceScale, SpriteEffects.None, 1.0f);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform2.Position, Color.White, 0, iceOrigin, iceScale, SpriteEffects.None, 1.0f);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform3.Position, Color.White, 0, iceOrigin, iceScale, SpriteEffects.None, 1.0f);
        }
        private void DrawLadders(SpriteBatch mSpriteBatch, ResourceLibrary mResources,Camera mCamera)
        {
            // Each ladder sprite is centred on its trigger area's position at scale 1.
            Vector2 mLadderOrigin = new Vector2(mLadder.Width, mLadder.Height) / 2.0f;

            for (int i = 0; i < mLadders.Length; i++)
            {
                mCamera.DrawSprite(mSpriteBatch, mLadder, mLadders[i].Position, Color.White, 0, mLadderOrigin, new Vector2(1), SpriteEffects.None, 1.0f);
            }
        }
        private void DrawSky(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            // Sky and trees are both centred on the middle of the level. The sky is stretched 4.5
            // by 5.35 and the trees 2.9, with 4 and 2 passed as the last DrawSprite argument.
            Vector2 newPosition = mBoundary / 2f;
            Vector2 l_origin = new Vector2(mSkyTexture.Width, mSkyTexture.Height) / 2f;

            mCamera.DrawSprite(mSpriteBatch, mSkyTexture, newPosition, Color.White, 0, l_origin, new Vector2(4.5f,5.35f), SpriteEffects.None, 4);
            
        }
        private void DrawTrees(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            Vector2 newPosition = mBoundary / 2f;
            Vector2 l_origin = new Vector2(mBackgroundTexture.Width, mBackgroundTexture.Height) / 2f;

            mCamera.DrawSprite(mSpriteBatch, mBackgroundTexture, newPosition, Color.White, 0, l_origin, new Vector2(2.9f), SpriteEffects.None, 2);
        }
    }
}
