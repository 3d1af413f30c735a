/*
 * Builds one jungle stage of a platform game and runs it. The constructor lays out fixed collision
 * geometry, ladder trigger areas and a shuffled list of coin points, all shifted by vs. Initalize
 * spawns the players through StartGame, picks a timer and the pawns for the game mode, and then
 * adds the hazards and enemies shared by every mode. Each Update counts the timer down and, per
 * mode, writes results into the shared settings dictionary that drives menus and level changes.
 * Drawing has three parts: a pre-process pass builds a light-shaft image in two render targets, a
 * background pass layers sky, trees, ladders and that image, and a foreground pass draws pawns and
 * the layout.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine.LevelGeometry;
using KittyRun.Engine;
using KittyRun.Scenes.Main;

namespace KittyRun
{
    /// <summary>
    /// Level state lives in fields shared by Initalize, Update and the draw methods. The draw
    /// methods read the textures and mBoundary that GetResources sets, so it has to have run before
    /// any of them.
    /// </summary>
    class Jungle1Level : PetsLevel
    {
        /// <summary>
        /// Seconds left, counted down in Update. Initalize sets 350 for Normal, 650 for TimeTrial
        /// and -1 otherwise, and only the Normal and TimeTrial branches of Update act on it going
        /// below zero.
        /// </summary>
        private float mGameTimer;
        /// <summary>
        /// Running total of elapsed milliseconds since Initalize reset it to zero.
        /// </summary>
        private float mGameLife;        
        /// <summary>
        /// Candidate coin points for TimeTrial; filled and shuffled once in the constructor, then
        /// read from index 0 upward.
        /// </summary>
        private List<Vector2> mTimeTrialPath;
        /// <summary>
        /// Index of the next path point to spawn; it also counts the coins placed so far, because
        /// each spawn advances it by one.
        /// </summary>
        private int mPathCount;
        
        //Level textures
        private Texture2D mForegroundTexture;
        private Texture2D mBackgroundTexture;
        private Texture2D mSkyTexture;
        private Texture2D mLadder;

        //Area-triggers
        Area[] mLadders = new Area[8];

        //Effect
        private Effect mVolumeLightEffect;
        private Effect mColorMultiply;
        private RenderTarget2D mRenderTargetA;
        private RenderTarget2D mRenderTargetB;

        // Moving platforms
        private Block mMovingPlatform0;
        private Block mMovingPlatform1;

        /// <summary>
        /// Offset added to every hard-coded position in this level, so the whole layout moves
        /// together; for example the floor block at (1350, 1524) ends up at (1480, 1734).
        /// </summary>
        Vector2 vs = new Vector2(130, 210);
        
        /// <summary>
        /// Set true in the constructor; gates both the render-target pass in DrawPreProcess and the
        /// additive overlay in DrawBackground, which must stay in step since the overlay reads what
        /// that pass writes.
        /// </summary>
        private bool mXBox;

        /// <summary>
        /// One slot per local player; a slot stays null when its settings entry is -1, and mPlayer0
        /// is the one the mode logic reads.
        /// </summary>
        private PlayerPawn mPlayer0, mPlayer1, mPlayer2, mPlayer3;
        private GoalPawn mGoal;

        /// <summary>
        /// Current TimeTrial coin; once it is marked Deleted, Update replaces it with the next path
        /// point.
        /// </summary>
        private CoinPawn mPathTarget;
        public Jungle1Level()
            : base()
        {
            mXBox = true;

            //Geometry
            AddGeometry(new Block(new Vector2(1350, 1524) + vs, new Vector2(2700, 74), 1));
            // Shelf rows at y 1288, 1034, 779, 523 and 260 (before the offset) each combine blocks
            // with size-35 circles placed near the block ends.
            AddGeometry(new Block(new Vector2(1368, 1288) + vs, new Vector2(1150, 70), 1));
            AddGeometry(new Circle(new Vector2(792, 1288) + vs, 35, 1));
            AddGeometry(new Circle(new Vector2(1936, 1288) + vs, 35, 1));
            AddGeometry(new Block(new Vector2(2273, 1288) + vs, new Vector2(370, 70), 1));
            AddGeometry(new Circle(new Vector2(2088, 1288) + vs, 35, 1));
            AddGeometry(new Block(new Vector2(465, 1288) + vs, new Vector2(370, 70), 1));
            AddGeometry(new Circle(new Vector2(655, 1288) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(780, 1034) + vs, new Vector2(1030, 70), 1));
            AddGeometry(new Circle(new Vector2(1302, 1034) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(1960, 1034) + vs, new Vector2(1030, 70), 1));
            AddGeometry(new Circle(new Vector2(1444, 1034) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(1370, 779) + vs, new Vector2(1150, 70), 1));
            AddGeometry(new Circle(new Vector2(795, 779) + vs, 35, 1));
            AddGeometry(new Circle(new Vector2(1945, 779) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(2273, 779) + vs, new Vector2(370, 70), 1));
            AddGeometry(new Circle(new Vector2(2088, 779) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(465, 779) + vs, new Vector2(370, 70), 1));
            AddGeometry(new Circle(new Vector2(655, 779) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(1960, 523) + vs, new Vector2(1030, 70), 1));
            AddGeometry(new Circle(new Vector2(1444, 523) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(780, 523) + vs, new Vector2(1030, 70), 1));
            AddGeometry(new Circle(new Vector2(1302, 523) + vs, 35, 1));

            AddGeometry(new Block(new Vector2(1370, 260) + vs, new Vector2(1150, 70), 1));
            AddGeometry(new Circle(new Vector2(795, 260) + vs, 35, 1));
            AddGeometry(new Circle(new Vector2(1945, 260) + vs, 35, 1));
            
            AddGeometry(new Block(new Vector2(2273, 260) + vs, new Vector2(370, 70), 1));
            AddGeometry(new Circle(new Vector2(2088, 260) + vs, 35, 1));
            AddGeometry(new Block(new Vector2(465, 260) + vs, new Vector2(370, 70), 1));
            AddGeometry(new Circle(new Vector2(655, 260) + vs, 35, 1));

            // Two tall blocks, 330 by 5070, at x 2634 and 120 bound the shelves on the right and
            // left.
            AddGeometry(new Block(new Vector2(2634, 631) + vs, new Vector2(330, 5070), 1));
            AddGeometry(new Block(new Vector2(120, 631) + vs, new Vector2(330, 5070), 1));

            //part with ladders
            mLadders[0] = new Area(new Vector2(723, 1352) + vs, new Vector2(14, 275), "ladder");
            mLadders[1] = new Area(new Vector2(2011, 1352) + vs, new Vector2(14, 275), "ladder");

            mLadders[2] = new Area(new Vector2(1375, 1120) + vs, new Vector2(14, 275), "ladder");

            mLadders[3] = new Area(new Vector2(723, 852) + vs, new Vector2(14, 275), "ladder");
            mLadders[4] = new Area(new Vector2(2011, 852) + vs, new Vector2(14, 275), "ladder");

            mLadders[5] = new Area(new Vector2(1375, 612) + vs, new Vector2(14, 275), "ladder");

            mLadders[6] = new Area(new Vector2(723, 352) + vs, new Vector2(14, 275), "ladder");
            mLadders[7] = new Area(new Vector2(2011, 352) + vs, new Vector2(14, 275), "ladder");

            // Every slot of mLadders is filled above. Each becomes a trigger here, and DrawLadders
            // later reads each slot's Position, so adding a ladder means growing the array as
            // well.
            for (int i = 0; i < mLadders.Length; i++)
            {
                AddTrigger(mLadders[i]);
            }


            //Time trial coin path

            mTimeTrialPath = new List<Vector2>();

            // Points are listed by shelf height, but the shuffle below reorders them, so list
            // order here does not decide play order.
            mTimeTrialPath.Add(new Vector2(1364.803f, 1458) + vs);
            mTimeTrialPath.Add(new Vector2(1604.74f, 1458) + vs);

            mTimeTrialPath.Add(new Vector2(2184.547f, 1221) + vs);
            mTimeTrialPath.Add(new Vector2(1825.587f, 1221) + vs);
            mTimeTrialPath.Add(new Vector2(1481.494f, 1221) + vs);
            mTimeTrialPath.Add(new Vector2(1216.676f, 1221) + vs);
            mTimeTrialPath.Add(new Vector2(866.5848f, 1221) + vs);

            mTimeTrialPath.Add(new Vector2(1044.733f, 966.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(499.8391f, 966.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(1664.442f, 966.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(2223.514f, 966.9998f) + vs);

            mTimeTrialPath.Add(new Vector2(2121.465f, 711.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(1826.327f, 711.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(1512.042f, 711.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(1209.308f, 711.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(839.1464f, 711.9998f) + vs);

            mTimeTrialPath.Add(new Vector2(1592.044f, 455.9998f) + vs);

            mTimeTrialPath.Add(new Vector2(2209.519f, 455.9998f) + vs);
            mTimeTrialPath.Add(new Vector2(1390.14f, 192.9998f) + vs);

            mTimeTrialPath.Add(new Vector2(944.0916f, 455.9998f) + vs);

            // After this call, mTimeTrialPath[0] becomes the first TimeTrial coin placed in
            // Initalize.
            Shuffle(mTimeTrialPath);

        }

        /// <summary>
        /// Shuffle the points in the path
        /// </summary>
        private void Shuffle(List<Vector2> mPath)
        {
            // A fixed seed makes the random sequence, and so the resulting order, repeat on every
            // run of the level.
            Random r = new Random(865368);
            // Sixty passes of random adjacent swaps. In each pass j walks left to right and swaps
            // items j and j+1 when Next(0, 100) returns 0 to 49, a one-in-two chance, so one item
            // can be carried several places right within a single pass. Lists of zero or one item
            // skip the inner loop and come back unchanged.
            for (int i = 0; i < 60; i++)
            {
                for (int j = 0; j < mPath.Count - 1; j++)
                {
                    if (r.Next(0, 100) < 50)
                    {
                        Vector2 temp = mPath[j];
                        mPath[j] = mPath[j + 1];
                        mPath[j + 1] = temp;
                    }
                }
            }
        }

        public override void Initalize(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            // The base call runs before anything else here.
            base.Initalize(mSettings, mWorld, mCamera, mControlManagers, mResources);

            AudioManager.SetSong(MusicSong.Jungle);

            mGameLife = 0;

            mCamera.MaxZoom = 2.95f;

            mCamera.SetBorders(-20, -100, 10, 10);

            mPathCount = 0;

            // Players must exist before the mode branch below, which assigns mPlayer0.Target in
            // TimeTrial and points the ghost at mPlayer0.
            StartGame(mSettings, mWorld, mCamera, mControlManagers, mResources);

            if (mGameMode == (int)GameMode.Normal)
            {
                // Normal mode is a 350-second round with a goal that resets on collection, three
                // coin groups and power-ups; Update opens the Acquire menu once the timer drops
                // below zero.
                mGameTimer = 350;

                mGoal = new GoalPawn(new Vector2(1500, 120) + vs, mResources);
                AddPawn(mGoal);

                AddCoinGroup(new Vector2(2190, 200) + vs, mResources);
                AddCoinGroup(new Vector2(450, 968) + vs, mResources);
                AddCoinGroup(new Vector2(450, 455) + vs, mResources);

                AddPowerUps(mResources);
            }
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                // The first shuffled point becomes the first coin, and mPathCount = 1 marks index
                // 0 as used, so Update continues from index 1.
                mGameTimer = 650;

                mPathTarget = new CoinPawn(mTimeTrialPath[0], false, mResources);
                mPlayer0.Target = mPathTarget;
                AddPawn(mPathTarget);
                mPathCount = 1;
            }
            else
            {
                // Any other mode gets a -1 timer, which Update never checks outside Normal and
                // TimeTrial, so this branch has no time limit here.
                mGameTimer = -1;

                mGoal = new GoalPawn(new Vector2(1500, 120) + vs, mResources);
                AddPawn(mGoal);

                AddPowerUps(mResources);

                // The indexer throws KeyNotFoundException if story_iteration is missing from the
                // settings; a ghost targeting mPlayer0 is added only when the value is above zero.
                if (mSettings["story_iteration"] > 0)
                {
                    GhostPawn gp = new GhostPawn(new Vector2(1000, 1221) + vs, mResources);
                    gp.Target = mPlayer0;
                    AddPawn(gp);
                }
            }

            //Spikes
            Pawn mSpike0 = new SpikesPawn(new Vector2(1635, 1247) + vs, mResources);
            Pawn mSpike1 = new SpikesPawn(new Vector2(1000, 1247) + vs, mResources);
            Pawn mSpike2 = new SpikesPawn(new Vector2(1635, 736) + vs, mResources);
            Pawn mSpike3 = new SpikesPawn(new Vector2(1000, 734) + vs, mResources);
            Pawn mSpike4 = new BallSpikesPawn(new Vector2(1635, 900) + vs, mResources);
            Pawn mSpike5 = new BallSpikesPawn(new Vector2(1355, 375) + vs, mResources);
            Pawn mSpike6 = new PorcupinePawn(new Vector2(800, 900) + vs, mResources);

            //Villains
            Pawn mDragon0 = new DragonPawn(new Vector2(2455, 646) + vs, 574728, mResources);
            Pawn mDragon1 = new DragonPawn(new Vector2(2455, 386) + vs, 8731908, mResources);
            Pawn mBat0 = new BatPawn(new Vector2(1355, 375) + vs, mResources);

            // Spikes, villains and the bat are added in every mode, after the mode-specific pawns.
            AddPawn(mSpike0);
            AddPawn(mSpike1);
            AddPawn(mSpike2);
            AddPawn(mSpike3);
            AddPawn(mSpike4);
            AddPawn(mSpike5);
            AddPawn(mSpike6);
            AddPawn(mDragon0);
            AddPawn(mDragon1);
            AddPawn(mBat0);
        }

        /// <summary>
        /// Add power-up items to the game.
        /// </summary>
        private void AddPowerUps(ResourceLibrary mResources)
        {
            // Four power-ups at fixed spots on two shelves, used by Normal mode and the fallback
            // branch but not by TimeTrial.
            Pawn mPlusA = new PowerUpPawn(new Vector2(420, 1175) + vs, mResources);
            Pawn mPlusB = new PowerUpPawn(new Vector2(2320, 1175) + vs, mResources);
            Pawn mPlusC = new PowerUpPawn(new Vector2(520, 670) + vs, mResources);
            Pawn mPlusD = new PowerUpPawn(new Vector2(2220, 670) + vs, mResources);
            AddPawn(mPlusA);
            AddPawn(mPlusB);
            AddPawn(mPlusC);
            AddPawn(mPlusD);
        }

        /// <summary>
        /// Creates a cluster of coin pawns at the specified position.
        /// </summary>
        private void AddCoinGroup(Vector2 v, ResourceLibrary mResources)
        {
            // Five coins in two rows: three at x offsets 0, 80 and 160, and two at 40 and 120
            // raised by 50. With v = (450, 968) + vs = (580, 1178), the upper pair sits at (620,
            // 1128) and (700, 1128).
            Pawn mCoinPawnA = new CoinPawn(v, true, mResources);
            Pawn mCoinPawnB = new CoinPawn(v + new Vector2(80, 0), true, mResources);
            Pawn mCoinPawnC = new CoinPawn(v + new Vector2(160, 0), true, mResources);

            Pawn mCoinPawnD = new CoinPawn(v + new Vector2(40, -50), true, mResources);
            Pawn mCoinPawnE = new CoinPawn(v + new Vector2(120, -50), true, mResources);


            AddPawn(mCoinPawnA);
            AddPawn(mCoinPawnB);
            AddPawn(mCoinPawnC);
            AddPawn(mCoinPawnD);
            AddPawn(mCoinPawnE);
        }

        /// <summary>
        /// Places the playable characters at their respective positions.
        /// </summary>
        public void StartGame(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            // Every settings key read here must exist or the indexer throws. Normal mode builds up
            // to four players from player_1 through player_4, where -1 leaves that slot empty;
            // TimeTrial and Levels build only mPlayer0, driven by the controller index in
            // main_controller.
            if (mSettings["game_mode"] == (int)GameMode.Normal)
            {
                if (mSettings["player_1"] != -1)
                {
                    Vector2 start = new Vector2(423, 1400) + vs;
                    int mChar = mSettings["player_1"];
                    // The character id picks the pawn class; any value that is not Kitty, Doggy or
                    // Bunny falls through to a lizard.
                    if (mChar == (int)PlayerPawn.PawnType.Kitty) mPlayer0 = new KittyPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy) mPlayer0 = new DogPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny) mPlayer0 = new BunnyPawn(start, mResources);
                    else mPlayer0 = new LizardPawn(start, mResources);
                    mPlayer0.SetControlManager(mControlManagers[(int)ControllerMode.Player1]);
                    mPlayer0.Profile = mChar;
                    AddPawn(mPlayer0);
                    // SetTarget is called once for each created player, in slot order.
                    mCamera.SetTarget(mPlayer0);
                    GameLogic.AddPlayer(mPlayer0);
                }
                if (mSettings["player_2"] != -1)
                {
                    Vector2 start = new Vector2(1023, 1400) + vs;
                    int mChar = mSettings["player_2"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty) mPlayer1 = new KittyPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy) mPlayer1 = new DogPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny) mPlayer1 = new BunnyPawn(start, mResources);
                    else mPlayer1 = new LizardPawn(start, mResources);
                    mPlayer1.SetControlManager(mControlManagers[(int)ControllerMode.Player2]);
                    mPlayer1.Profile = mSettings["player_2"];
                    // Only the second player is turned to face left at the start.
                    mPlayer1.SetFaceLeft();
                    AddPawn(mPlayer1);
                    mCamera.SetTarget(mPlayer1);
                    GameLogic.AddPlayer(mPlayer1);
                }
                if (mSettings["player_3"] != -1)
                {
                    Vector2 start = new Vector2(1200, 1400) + vs;
                    int mChar = mSettings["player_3"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty) mPlayer2 = new KittyPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy) mPlayer2 = new DogPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny) mPlayer2 = new BunnyPawn(start, mResources);
                    else mPlayer2 = new LizardPawn(start, mResources);
                    // Players three and four index the controller array with plain 2 and 3 rather
                    // than ControllerMode values.
                    mPlayer2.SetControlManager(mControlManagers[2]);
                    mPlayer2.Profile = mSettings["player_3"];
                    AddPawn(mPlayer2);
                    mCamera.SetTarget(mPlayer2);
                    GameLogic.AddPlayer(mPlayer2);
                }
                if (mSettings["player_4"] != -1)
                {
                    Vector2 start = new Vector2(1300, 1400) + vs;
                    int mChar = mSettings["player_4"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty) mPlayer3 = new KittyPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy) mPlayer3 = new DogPawn(start, mResources);
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny) mPlayer3 = new BunnyPawn(start, mResources);
                    else mPlayer3 = new LizardPawn(start, mResources);
                    mPlayer3.SetControlManager(mControlManagers[3]);
                    mPlayer3.Profile = mSettings["player_4"];
                    AddPawn(mPlayer3);
                    mCamera.SetTarget(mPlayer3);
                    GameLogic.AddPlayer(mPlayer3);
                }
            }
            else if (mSettings["game_mode"] == (int)GameMode.TimeTrial || mSettings["game_mode"] == (int)GameMode.Levels)
            {
                Vector2 start = new Vector2(423, 1400) + vs;
                // main_controller is used directly as the index into mControlManagers.
                int mController = mSettings["main_controller"];
                int mChar = mSettings["player_1"];
                if (mChar == (int)PlayerPawn.PawnType.Kitty) mPlayer0 = new KittyPawn(start, mResources);
                else if (mChar == (int)PlayerPawn.PawnType.Doggy) mPlayer0 = new DogPawn(start, mResources);
                else if (mChar == (int)PlayerPawn.PawnType.Bunny) mPlayer0 = new BunnyPawn(start, mResources);
                else mPlayer0 = new LizardPawn(start, mResources);
                mPlayer0.Profile = mChar;
                mPlayer0.SetControlManager(mControlManagers[mController]);
                AddPawn(mPlayer0);
                mCamera.SetTarget(mPlayer0);
                GameLogic.AddPlayer(mPlayer0);
            }
            // Levels mode copies the carried-over life count onto mPlayer0, which the branch above
            // always creates in that mode.
            if (mSettings["game_mode"] == (int)GameMode.Levels)
                mPlayer0.Lives = mSettings["lives"];
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            // The render targets and effects feed DrawPreProcess and DrawBackground; the textures
            // feed the draw helpers.
            mRenderTargetA = mResources.GetRenderTarget("target_a");
            mRenderTargetB = mResources.GetRenderTarget("target_b");
            mVolumeLightEffect = mResources.GetEffect("VolumeLight");
            mColorMultiply = mResources.GetEffect("ColorMultiply");

            mForegroundTexture = mResources.GetTexture("layout0_front");
            mBackgroundTexture = mResources.GetTexture("jungle0");
            mSkyTexture = mResources.GetTexture("sky0");
            mLadder = mResources.GetTexture("ladder_jungle");
            // mBoundary takes the foreground texture's pixel size, and DrawSky and DrawTrees
            // centre their sprites on half of it.
            mBoundary = new Vector2(mForegroundTexture.Width, mForegroundTexture.Height);
            base.GetResources(mResources);
        }
        float k = 0;

        public override void Update(GameTime mGameTime, ParticleManager mParticleManager, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            k += 1.2f;

            //Update timer
            float mElapsedTime = (float)mGameTime.ElapsedGameTime.TotalSeconds;
            // The timer uses seconds and mGameLife uses milliseconds, both taken from the same
            // frame delta.
            float mElapsedTimeMs = (float)mGameTime.ElapsedGameTime.TotalMilliseconds;
            mGameTimer -= mElapsedTime;
            mGameLife += mElapsedTimeMs;
            // The cast truncates toward zero, so 349.7 is published as 349 and any value between
            // -1 and 0 as 0.
            mSettings["game_timer"] = (int)mGameTimer;

            if (mGameMode == (int)GameMode.Normal)
            {

                // In Normal mode, collecting the goal does not end the round: the goal and the
                // players are reset, and play continues until the timer runs out.
                if (mGoal != null && mGoal.GetCollected())
                {
                    mGoal.Reset();
                    GameLogic.ResetPlayers();
                }

                if (mGameTimer < 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.Acquire;
                }
            }
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                //goal path
                if (mPathTarget != null && mPathTarget.Deleted)
                {
                    // mPathCount is 1 after Initalize and each replacement coin raises it by one,
                    // so indexes 1 through 8 are spawned. When the coin from index 8 is gone the
                    // count is 9 and the finish menu opens, after nine coins in total.
                    if (mPathCount >= 9)
                    {
                        mSettings["show_menus"] = (int)LevelMode.TimeTrial;
                    }
                    else
                    {
                        mPathTarget = new CoinPawn(mTimeTrialPath[mPathCount++], false, mResources);
                        AddPawn(mPathTarget);
                        mPlayer0.Target = mPathTarget;
                    }
                    
                    
                }
                // This is checked after the path step, so a timeout in the same frame as the last
                // coin overwrites the TimeTrial finish value with TimeTrialTimeout.
                if (mGameTimer < 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.TimeTrialTimeout;
                }
            }
            else if (mGameMode == (int)GameMode.Levels)
            {
                // Reaching the goal saves mPlayer0's lives under the same key StartGame reads them
                // from in Levels mode, and raises change_level.
                if (mGoal != null && mGoal.GetCollected())
                {
                    mSettings["lives"] = mPlayer0.Lives;
                    mSettings["change_level"] = 1;
                    
                }

                // This is checked after the goal, so running out of lives in the same frame still
                // sets StoryGameOver alongside change_level.
                if (mPlayer0.Lives <= 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.StoryGameOver;
                }
            }

            // The level's own checks run before the base update in each frame.
            base.Update(mGameTime, mParticleManager, mResources, mSettings);
        }

        public override void DrawForeground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            // Pawns are submitted before the foreground layout in this single alpha-blended batch,
            // and the base foreground drawing shares the same Begin/End pair.
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            DrawPawns(mSpriteBatch, new Vector2(), new Vector2(1), 1, mCamera, mResources);
            DrawLevel(mSpriteBatch, mResources, mCamera);

            base.DrawForeground(mSpriteBatch, mResources, mCamera);

            mSpriteBatch.End();
        }

        public override void DrawBackground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            DrawSky(mSpriteBatch, mResources, mCamera);
            DrawTrees(mSpriteBatch, mResources, mCamera);

            DrawLadders(mSpriteBatch, mResources, mCamera);


            mSpriteBatch.End();

            // Adds the light-shaft image built in DrawPreProcess on top of the background layers;
            // additive blending can only brighten what is already drawn.
            if (mXBox)
            {
                mSpriteBatch.Begin(SpriteBlendMode.Additive);
                mSpriteBatch.Draw(mRenderTargetB.GetTexture(), new Vector2(), Color.White);
                mSpriteBatch.End();
            }

            // The base background drawing runs after both batches have ended, outside either
            // Begin/End pair.
            base.DrawBackground(mSpriteBatch, mResources, mCamera);
        }

        public override void DrawPreProcess(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            if (mXBox)
            {
                // Pass one renders into target A: the sky drawn normally, then trees, ladders and
                // the layout drawn through ColorMultiply with multiplier 0.
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mRenderTargetA);
                mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                DrawSky(mSpriteBatch, mResources, mCamera);
                mSpriteBatch.End();

                // Immediate sort mode sends each sprite as it is drawn, so the effect pass begun
                // just after this call applies to the sprites inside it; with deferred sorting the
                // sprites would only be drawn at End, after the pass had closed.
                mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                mColorMultiply.Parameters["multiplier"].SetValue(0);
                mColorMultiply.Begin();
                mColorMultiply.Techniques[0].Passes[0].Begin();

                DrawTrees(mSpriteBatch, mResources, mCamera);
                DrawLadders(mSpriteBatch, mResources, mCamera);
                DrawLevel(mSpriteBatch, mResources, mCamera);

                // The pass, the effect and the batch close in the reverse order of opening.
                mColorMultiply.Techniques[0].Passes[0].End();
                mColorMultiply.End();
                mSpriteBatch.End();
                // Pass two switches to target B, clears it to LightCoral and draws target A's
                // texture through VolumeLight with ScreenLightPos at (0.5, 0.5). Blending is off,
                // so the sprite replaces the cleared colour wherever it draws.
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mRenderTargetB);

                mSpriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
                mSpriteBatch.GraphicsDevice.Clear(Color.LightCoral);

                mVolumeLightEffect.Parameters["ScreenLightPos"].SetValue(new Vector2(0.5f, 0.5f));
                mVolumeLightEffect.Begin();
                mVolumeLightEffect.Techniques[0].Passes[0].Begin();

                mSpriteBatch.Draw(mRenderTargetA.GetTexture(), new Vector2(),Color.White);

                mVolumeLightEffect.Techniques[0].Passes[0].End();
                mVolumeLightEffect.End();
                mSpriteBatch.End();

                // Restoring the default target is required; without it the background and
                // foreground passes would draw into target B.
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, null);
            }
        }

        private void DrawLevel(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            // The layout texture is drawn at the world origin with scale 1 and no origin offset,
            // so its pixel size matches the mBoundary set from it.
            mCamera.DrawSprite(mSpriteBatch, mForegroundTexture, new Vector2(),
                    Color.White, 0f, new Vector2(), new Vector2(1f), SpriteEffects.None, 1f);
        }

        private void DrawLadders(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            // The origin is at the texture's centre, so each ladder sprite is centred on its
            // trigger area's Position.
            Vector2 v = new Vector2(mLadder.Width, mLadder.Height) / 2;

            for (int i = 0; i < mLadders.Length; i++)
            {
                mCamera.DrawSprite(mSpriteBatch, mLadder, mLadders[i].Position,
                    Color.White, 0f, v, new Vector2(1f), SpriteEffects.None, 1f);
            }
        }

        private void DrawSky(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            // Both background helpers centre their texture on the middle of the layout. The sky is
            // scaled 5.3 times with a last argument of 4, the trees 2.5 times with 2, against 1
            // for the layout and ladders.
            Vector2 v = mBoundary / 2;
            Vector2 v1 = new Vector2(mSkyTexture.Width, mSkyTexture.Height) / 2;

            mCamera.DrawSprite(mSpriteBatch, mSkyTexture, v,
                    Color.White, 0f, v1, new Vector2(5.3f), SpriteEffects.None, 4f);
        }

        private void DrawTrees(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            Vector2 v = mBoundary / 2;
            Vector2 v1 = new Vector2(mBackgroundTexture.Width, mBackgroundTexture.Height) / 2;

            mCamera.DrawSprite(mSpriteBatch, mBackgroundTexture, v,
                    Color.White, 0f, v1, new Vector2(2.5f), SpriteEffects.None, 2f);
        }
    }
}
