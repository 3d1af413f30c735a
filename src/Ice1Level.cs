/*
 * Builds an ice level and runs it. The constructor lays out static collision shapes, four movable
 * platform blocks, four ladder trigger areas and an ordered list of time-trial waypoints.
 * Initalize creates the players through StartGame and then places the goal, coins, power-ups and
 * hazards for the current mode. Update moves the platforms along sine paths driven by the angle k,
 * counts the timer down and reports outcomes through keys in the shared settings dictionary. For
 * drawing, DrawPreProcess renders trees into target B and a flipped reflection scene into A, then
 * merges them through the Distort effect into C, which DrawForeground blends over the level;
 * GetResources must run before any draw, since it loads every texture and sets mBoundary.
 */
namespace KittyRun
{
    using KittyRun.Engine;
    using KittyRun.Engine.LevelGeometry;
    using KittyRun.Scenes.Main;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;

    class Ice1Level : PetsLevel
    {
        /// <summary>
        /// Seconds left on the clock: 260 in Normal, 650 in Time Trial and -1 in Levels. Update
        /// subtracts the elapsed time every frame, but only the Normal and Time Trial branches test
        /// it.
        /// </summary>
        private float mGameTimer;

        private Texture2D mForegroundTexture;

        private Texture2D mBackgroundTexture;

        private Texture2D mSkyTexture;

        private Texture2D mIcePlatform;

        private Texture2D mLadder;

        private Texture2D mTestTexture;

        private Effect mDistortEffect;

        private Effect mColorMultiply;

        /// <summary>
        /// Scratch surfaces for the reflection effect: A takes the flipped reflection scene, B
        /// takes the tree layer, and C takes the distorted result of A and B that DrawForeground
        /// draws.
        /// </summary>
        private RenderTarget2D mRenderTargetA;

        private RenderTarget2D mRenderTargetB;

        private RenderTarget2D mRenderTargetC;

        /// <summary>
        /// The four moving platforms are registered as geometry in the constructor, repositioned by
        /// Update every frame and drawn with the ice platform sprite by DrawLevel.
        /// </summary>
        private Block mMovingPlatform0;

        private Block mMovingPlatform1;

        private Block mMovingPlatform2;

        private Block mMovingPlatform3;

        private PlayerPawn mPlayer0;

        private PlayerPawn mPlayer1;

        private PlayerPawn mPlayer2;

        private PlayerPawn mPlayer3;

        /// <summary>
        /// Waypoints visited in list order in Time Trial; only one coin exists at a time, placed at
        /// the next entry once the current one is deleted.
        /// </summary>
        private List<Vector2> mTimeTrialPath;

        /// <summary>
        /// Index of the next waypoint to spawn. It starts at 1 because Initalize spawns entry 0
        /// itself.
        /// </summary>
        private int mPathCount;

        /// <summary>
        /// The coin currently shown in Time Trial. It is also handed to the player as Target so the
        /// pawn knows which coin is active.
        /// </summary>
        private CoinPawn mPathTarget;

        /// <summary>
        /// Created only in Normal and Levels modes and left null in Time Trial, which is why Update
        /// checks it before use.
        /// </summary>
        private GoalPawn mGoal;

        /// <summary>
        /// Ladder trigger areas; the same Position values serve as the centres of the ladder
        /// sprites in DrawLadders.
        /// </summary>
        private Area[] mLadders = new Area[4];

        /// <summary>
        /// Platform phase angle in degrees. It is reset in Initalize and advanced by 0.6 per Update
        /// call, so one full cycle takes 600 frames, however long those frames are.
        /// </summary>
        private float k;

        /// <summary>
        /// Builds the collision layout once per level object: fixed blocks and circles, the moving
        /// platforms and the ladder triggers. The waypoint list is filled here so Initalize can use
        /// entry 0 right away.
        /// </summary>
        public Ice1Level()
        {
            // Each static shape gets its own AddGeometry call and is never referenced again, so
            // changing the layout only means editing these lines.
            AddGeometry(new Block(new Vector2(1350f, 1729f), new Vector2(2700, 94), 1f));
            AddGeometry(new Block(new Vector2(2864, 631f), new Vector2(330f, 5070), 1f));
            AddGeometry(new Block(new Vector2(120f, 631f), new Vector2(330f, 5070), 1f));
            AddGeometry(new Block(new Vector2(850, 1445f), new Vector2(1150f, 94), 1f));
            AddGeometry(new Circle(new Vector2(1415f, 1445f), 47f, 1f));
            AddGeometry(new Block(new Vector2(2142, 1445f), new Vector2(1190f, 94), 1f));
            AddGeometry(new Block(new Vector2(525f, 1167f), new Vector2(498f, 94), 1f));
            AddGeometry(new Circle(new Vector2(769f, 1152f), 32f, 1f));
            AddGeometry(new Block(new Vector2(1558f, 1167f), new Vector2(1330f, 104), 1f));
            AddGeometry(new Block(new Vector2(2520f, 1167f), new Vector2(418f, 94), 1f));
            AddGeometry(new Block(new Vector2(948f, 890f), new Vector2(1300f, 102), 1f));
            AddGeometry(new Block(new Vector2(2203f, 890f), new Vector2(1030f, 108), 1f));
            AddGeometry(new Block(new Vector2(2463f, 332f), new Vector2(555f, 108), 1f));
            // All four platforms start at the same spot; Update overwrites their positions on its
            // first call, so this start point only matters before then.
            this.mMovingPlatform0 = new Block(new Vector2(465f, 1138f), new Vector2(170f, 40), 1f);
            this.mMovingPlatform1 = new Block(new Vector2(465f, 1138f), new Vector2(170f, 40), 1f);
            this.mMovingPlatform2 = new Block(new Vector2(465f, 1138f), new Vector2(170f, 40), 1f);
            this.mMovingPlatform3 = new Block(new Vector2(465f, 1138f), new Vector2(170f, 40), 1f);
            this.AddGeometry(this.mMovingPlatform0);
            this.AddGeometry(this.mMovingPlatform1);
            this.AddGeometry(this.mMovingPlatform2);
            this.AddGeometry(this.mMovingPlatform3);
            // Each ladder is a 14 by 335 area tagged "ladder", and AddTrigger registers it so it
            // is tested as a trigger rather than as solid geometry.
            this.mLadders[0] = new Area(new Vector2(1496, 1553), new Vector2(14, 335), "ladder");
            this.mLadders[1] = new Area(new Vector2(849, 1242), new Vector2(14, 335), "ladder");
            this.mLadders[2] = new Area(new Vector2(2274, 1242), new Vector2(14, 335), "ladder");
            this.mLadders[3] = new Area(new Vector2(1645, 979), new Vector2(14, 335), "ladder");
            this.AddTrigger(this.mLadders[0]);
            this.AddTrigger(this.mLadders[1]);
            this.AddTrigger(this.mLadders[2]);
            this.AddTrigger(this.mLadders[3]);
            // Twenty-two waypoints; Time Trial ends successfully once the coin at the last index
            // has been collected.
            this.mTimeTrialPath = new List<Vector2>();
            this.mTimeTrialPath.Add(new Vector2(1493.998f, 1334.883f));
            this.mTimeTrialPath.Add(new Vector2(2178.409f, 1366f));
            this.mTimeTrialPath.Add(new Vector2(1816.107f, 1083f));
            this.mTimeTrialPath.Add(new Vector2(1243.373f, 1083f));
            this.mTimeTrialPath.Add(new Vector2(927.09f, 1366f));
            this.mTimeTrialPath.Add(new Vector2(1290.708f, 1366f));
            this.mTimeTrialPath.Add(new Vector2(1732.129f, 1366f));
            this.mTimeTrialPath.Add(new Vector2(1515.499f, 806.9998f));
            this.mTimeTrialPath.Add(new Vector2(981.6323f, 806.9998f));
            this.mTimeTrialPath.Add(new Vector2(777.9033f, 606.9404f));
            this.mTimeTrialPath.Add(new Vector2(1234.995f, 506.3709f));
            this.mTimeTrialPath.Add(new Vector2(1679.589f, 237.9362f));
            this.mTimeTrialPath.Add(new Vector2(2401.517f, 245.9998f));
            this.mTimeTrialPath.Add(new Vector2(1821.983f, 803.9998f));
            this.mTimeTrialPath.Add(new Vector2(2138.165f, 803.9998f));
            this.mTimeTrialPath.Add(new Vector2(2429.683f, 803.9998f));
            this.mTimeTrialPath.Add(new Vector2(2600.241f, 803.9998f));
            this.mTimeTrialPath.Add(new Vector2(2452.781f, 803.9998f));
            this.mTimeTrialPath.Add(new Vector2(2179.396f, 803.9998f));
            this.mTimeTrialPath.Add(new Vector2(1502.569f, 1367.368f));
            this.mTimeTrialPath.Add(new Vector2(1249.522f, 1650f));
            this.mTimeTrialPath.Add(new Vector2(895.8021f, 1650f));
        }

        /// <summary>
        /// The order matters: base setup runs first, then StartGame creates the players, and only
        /// then can the mode branches point the time-trial coin or the ghost at mPlayer0. The
        /// hazards at the end are added in every mode.
        /// </summary>
        public override void Initalize(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            base.Initalize(mSettings, mWorld, mCamera, mControlManagers, mResources);
            AudioManager.SetSong(1);
            // Resetting the phase restarts the platforms at their k = 0 positions every time the
            // level is initialised.
            this.k = 0f;
            mCamera.MaxZoom = 3.15f;
            mCamera.SetBorders(100f, -100f, 90f, 90f);
            this.StartGame(mSettings, mWorld, mCamera, mControlManagers, mResources);
            // The branches below read mGameMode, while StartGame reads mSettings["game_mode"];
            // both are expected to describe the same mode.
            if (this.mGameMode == (int)GameMode.Normal)
            {
                this.mGameTimer = 260f;
                this.mGoal = new GoalPawn(new Vector2(2450f, 176f), mResources);
                this.AddPawn(this.mGoal);
                this.AddCoinGroup(new Vector2(2450, 807), mResources);
                this.AddCoinGroup(new Vector2(400, 807), mResources);
                this.AddCoinGroup(new Vector2(2450f, 707f), mResources);
                this.AddPowerUps(mResources);
            }
            else if (this.mGameMode == (int)GameMode.TimeTrial)
            {
                this.mGameTimer = 650f;
                // Only the first waypoint coin is spawned here. Update spawns each later one after
                // the current coin is deleted.
                this.mPathTarget = new CoinPawn(this.mTimeTrialPath[0], false, mResources);
                this.mPlayer0.Target = this.mPathTarget;
                this.AddPawn(this.mPathTarget);
                this.mPathCount = 1;
            }
            else if (this.mGameMode == (int)GameMode.Levels)
            {
                this.mGameTimer = -1f;
                this.mGoal = new GoalPawn(new Vector2(2450f, 176f), mResources);
                this.AddPawn(this.mGoal);
                this.AddPowerUps(mResources);
                // Indexing the dictionary throws KeyNotFoundException if "story_iteration" is
                // missing. A value of 0 means no ghost is spawned.
                if (mSettings["story_iteration"] > 0)
                {
                    GhostPawn gp = new GhostPawn(new Vector2(1000f, 1221f), mResources);
                    // The ghost is given the first player as its target, which is why StartGame
                    // must have created mPlayer0 before this point.
                    gp.Target = this.mPlayer0;
                    this.AddPawn(gp);
                }
            }
            // Two mirrored traps, each bound to its own button. The left trap faces +X and the
            // right trap faces -X, both with magnitude 330.
            Trap0Pawn trap0Pawn = new Trap0Pawn(new Vector2(303f, 727f), mResources);
            ButtonPawn buttonPawn = new ButtonPawn(new Vector2(560f, 1070f), mResources);
            trap0Pawn.Direction = new Vector2(1f, 0f);
            trap0Pawn.Magnitude = 330;
            trap0Pawn.Button = buttonPawn;
            this.AddPawn(trap0Pawn);
            this.AddPawn(buttonPawn);
            Trap0Pawn trap0Pawn2 = new Trap0Pawn(new Vector2(2697, 762), mResources);
            ButtonPawn buttonPawn2 = new ButtonPawn(new Vector2(2468f, 1070f), mResources);
            trap0Pawn2.Direction = new Vector2(-1f, 0f);
            trap0Pawn2.Magnitude = 330;
            trap0Pawn2.Button = buttonPawn2;
            this.AddPawn(trap0Pawn2);
            this.AddPawn(buttonPawn2);
            Pawn spikes = new SpikesPawn(new Vector2(1085, 1387), mResources);
            Pawn spikes2 = new SpikesPawn(new Vector2(2000, 1387), mResources);
            Pawn spikes3 = new SpikesPawn(new Vector2(2000, 823), mResources);
            Pawn spikes4 = new SpikesPawn(new Vector2(2300f, 823f), mResources);
            Pawn ballSpikes = new BallSpikesPawn(new Vector2(1500f, 1295f), mResources);
            // Both porcupines get the same limit range of 1240 to 2130, although they start at
            // different x positions inside it.
            PorcupinePawn porcupinePawn = new PorcupinePawn(new Vector2(1240f, 1060f), mResources);
            PorcupinePawn porcupinePawn2 = new PorcupinePawn(new Vector2(2000f, 1060f), mResources);
            porcupinePawn.SetLimit(1240f, 2130f);
            porcupinePawn2.SetLimit(1240f, 2130f);
            AddPawn(spikes);
            AddPawn(spikes2);
            AddPawn(spikes3);
            AddPawn(spikes4);
            AddPawn(ballSpikes);
            AddPawn(porcupinePawn);
            AddPawn(porcupinePawn2);
        }

        /// <summary>
        /// Places five power-ups; Initalize calls this only in Normal and Levels modes.
        /// </summary>
        private void AddPowerUps(ResourceLibrary mResources)
        {
            Pawn pawn = new PowerUpPawn(new Vector2(500f, 1612f), mResources);
            Pawn pawn2 = new PowerUpPawn(new Vector2(2500f, 1612f), mResources);
            Pawn pawn3 = new PowerUpPawn(new Vector2(500f, 1330f), mResources);
            Pawn pawn4 = new PowerUpPawn(new Vector2(2500f, 1330f), mResources);
            Pawn pawn5 = new PowerUpPawn(new Vector2(1360f, 763f), mResources);
            AddPawn(pawn);
            AddPawn(pawn2);
            AddPawn(pawn3);
            AddPawn(pawn4);
            AddPawn(pawn5);
        }

        /// <summary>
        /// Spawns five coins in two rows relative to v: three on the base line at +0, +80 and +160
        /// in x, and two 50 units up at +40 and +120. For v = (2450, 807) the coins land at
        /// (2450,807), (2530,807), (2610,807), (2490,757) and (2570,757).
        /// </summary>
        private void AddCoinGroup(Vector2 v, ResourceLibrary mResources)
        {
            Pawn pawn = new CoinPawn(v, true, mResources);
            Pawn pawn2 = new CoinPawn(v + new Vector2(80f, 0f), true, mResources);
            Pawn pawn3 = new CoinPawn(v + new Vector2(160f, 0f), true, mResources);
            Pawn pawn4 = new CoinPawn(v + new Vector2(40f, -50f), true, mResources);
            Pawn pawn5 = new CoinPawn(v + new Vector2(120f, -50f), true, mResources);
            this.AddPawn(pawn);
            this.AddPawn(pawn2);
            this.AddPawn(pawn3);
            this.AddPawn(pawn4);
            this.AddPawn(pawn5);
        }

        /// <summary>
        /// In Normal mode each of the four slots player_1 to player_4 holds -1 for an empty seat or
        /// a character id, and any id that matches none of the first three types becomes a
        /// LizardPawn. Every created player gets slippery movement, is added as a pawn, becomes a
        /// camera target and is registered with GameLogic. Every settings key read here must exist,
        /// or the dictionary indexer throws.
        /// </summary>
        public void StartGame(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            float startY = 1600f;
            if (mSettings["game_mode"] == (int)GameMode.Normal)
            {
                // If slot 1 is empty, mPlayer0 stays null. In Normal mode nothing else in this
                // class reads it.
                if (mSettings["player_1"] != -1)
                {
                    Vector2 start = new Vector2(1253f, startY);
                    int mChar = mSettings["player_1"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                    {
                        this.mPlayer0 = new KittyPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                    {
                        this.mPlayer0 = new DogPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                    {
                        this.mPlayer0 = new BunnyPawn(start, mResources);
                    }
                    else
                    {
                        this.mPlayer0 = new LizardPawn(start, mResources);
                    }
                    // The control manager index matches the slot number, so mControlManagers needs
                    // at least as many entries as the highest slot in use.
                    this.mPlayer0.SetControlManager(mControlManagers[0]);
                    this.mPlayer0.Profile = mChar;
                    this.mPlayer0.SlippyMode = true;
                    AddPawn(this.mPlayer0);
                    // SetTarget is called once for every player that joins, in slot order.
                    mCamera.SetTarget(this.mPlayer0);
                    GameLogic.AddPlayer(this.mPlayer0);
                }
                if (mSettings["player_2"] != -1)
                {
                    Vector2 start = new Vector2(1853f, startY);
                    int mChar = mSettings["player_2"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                    {
                        this.mPlayer1 = new KittyPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                    {
                        this.mPlayer1 = new DogPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                    {
                        this.mPlayer1 = new BunnyPawn(start, mResources);
                    }
                    else
                    {
                        this.mPlayer1 = new LizardPawn(start, mResources);
                    }
                    this.mPlayer1.SetControlManager(mControlManagers[1]);
                    this.mPlayer1.Profile = mSettings["player_2"];
                    this.mPlayer1.SlippyMode = true;
                    AddPawn(this.mPlayer1);
                    mCamera.SetTarget(this.mPlayer1);
                    GameLogic.AddPlayer(this.mPlayer1);
                }
                if (mSettings["player_3"] != -1)
                {
                    Vector2 start = new Vector2(853f, startY);
                    int mChar = mSettings["player_3"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                    {
                        this.mPlayer2 = new KittyPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                    {
                        this.mPlayer2 = new DogPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                    {
                        this.mPlayer2 = new BunnyPawn(start, mResources);
                    }
                    else
                    {
                        this.mPlayer2 = new LizardPawn(start, mResources);
                    }
                    this.mPlayer2.SetControlManager(mControlManagers[2]);
                    this.mPlayer2.Profile = mSettings["player_3"];
                    this.mPlayer2.SlippyMode = true;
                    AddPawn(this.mPlayer2);
                    mCamera.SetTarget(this.mPlayer2);
                    GameLogic.AddPlayer(this.mPlayer2);
                }
                if (mSettings["player_4"] != -1)
                {
                    Vector2 start = new Vector2(2253f, startY);
                    int mChar = mSettings["player_4"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                    {
                        this.mPlayer3 = new KittyPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                    {
                        this.mPlayer3 = new DogPawn(start, mResources);
                    }
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                    {
                        this.mPlayer3 = new BunnyPawn(start, mResources);
                    }
                    else
                    {
                        this.mPlayer3 = new LizardPawn(start, mResources);
                    }
                    this.mPlayer3.SetControlManager(mControlManagers[3]);
                    this.mPlayer3.Profile = mSettings["player_4"];
                    this.mPlayer3.SlippyMode = true;
                    AddPawn(this.mPlayer3);
                    mCamera.SetTarget(this.mPlayer3);
                    GameLogic.AddPlayer(this.mPlayer3);
                }
            }
            else if (mSettings["game_mode"] == (int)GameMode.TimeTrial || mSettings["game_mode"] == (int)GameMode.Levels)
            {
                Vector2 start = new Vector2(723f, startY);
                int mController = mSettings["main_controller"];
                int mChar = mSettings["player_1"];
                if (mChar == (int)PlayerPawn.PawnType.Kitty)
                {
                    this.mPlayer0 = new KittyPawn(start, mResources);
                }
                else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                {
                    this.mPlayer0 = new DogPawn(start, mResources);
                }
                else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                {
                    this.mPlayer0 = new BunnyPawn(start, mResources);
                }
                else
                {
                    this.mPlayer0 = new LizardPawn(start, mResources);
                }
                this.mPlayer0.Profile = mChar;
                this.mPlayer0.SetControlManager(mControlManagers[mController]);
                this.mPlayer0.SlippyMode = true;
                AddPawn(this.mPlayer0);
                mCamera.SetTarget(this.mPlayer0);
                GameLogic.AddPlayer(this.mPlayer0);
            }
            // Only Levels mode carries lives in from the settings; Update later writes the count
            // back when the goal is reached.
            if (mSettings["game_mode"] == (int)GameMode.Levels)
            {
                this.mPlayer0.Lives = mSettings["lives"];
            }
        }

        /// <summary>
        /// Fetches every texture, render target and effect by name. mBoundary is taken from the
        /// foreground texture size and later serves as the level centre for the backgrounds and as
        /// the x of the right edge marker. The base call comes last.
        /// </summary>
        public override void GetResources(ResourceLibrary mResources)
        {
            this.mTestTexture = mResources.GetTexture("testblock");

            this.mRenderTargetA = mResources.GetRenderTarget("target_a");
            this.mRenderTargetB = mResources.GetRenderTarget("target_b");
            this.mRenderTargetC = mResources.GetRenderTarget("target_c");

            this.mDistortEffect = mResources.GetEffect("Distort");
            this.mColorMultiply = mResources.GetEffect("ColorMultiply");

            this.mForegroundTexture = mResources.GetTexture("layout1_front");
            this.mBackgroundTexture = mResources.GetTexture("ice0");
            this.mSkyTexture = mResources.GetTexture("sky0");

            this.mIcePlatform = mResources.GetTexture("ice_platform");

            this.mLadder = mResources.GetTexture("ladder_ice");

            mBoundary = new Vector2(mForegroundTexture.Width, mForegroundTexture.Height);

            base.GetResources(mResources);
        }

        public override void Update(GameTime mGameTime, ParticleManager mParticleManager, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            // Platforms 0 and 1 trace ellipses 134 wide and 34 tall around (1265,618) and
            // (765,718), half a turn apart because of the +180. At k = 90, platform 0 sits at
            // (1399,618) and platform 1 at (631,718).
            this.mMovingPlatform0.SetPosition((new Vector2((float)(Math.Sin(MathHelper.ToRadians(this.k)) * 134), (float)(Math.Cos(MathHelper.ToRadians(this.k)) * 34))) + new Vector2(1265f, 618f));
            this.mMovingPlatform1.SetPosition((new Vector2((float)(Math.Sin(MathHelper.ToRadians(this.k + 180f)) * 134), (float)(Math.Cos(MathHelper.ToRadians(this.k + 180f)) * 34))) + new Vector2(765f, 718f));
            // Platform 2 bobs vertically by ±135 around y 450, and platform 3 sways horizontally
            // by ±40 around x 1980; both use the same phase as platform 0.
            float offsetY = (float)Math.Sin(MathHelper.ToRadians(this.k)) * 135f;
            Vector2 position = new Vector2(1680f, 450f + offsetY);
            this.mMovingPlatform2.SetPosition(position);
            float offsetX = (float)Math.Sin(MathHelper.ToRadians(this.k)) * 40f;
            Vector2 position2 = new Vector2(1980f + offsetX, 300f);
            this.mMovingPlatform3.SetPosition(position2);
            // The angle advances after the positions are set, so this frame's positions use the
            // angle from before the increment.
            this.k += 0.6f;
            float totalSeconds = (float)mGameTime.ElapsedGameTime.TotalSeconds;
            this.mGameTimer -= totalSeconds;
            // The cast truncates toward zero, so a remaining time of 0.5 or of -0.5 both publish
            // as 0. The menu checks below test the float itself.
            mSettings["game_timer"] = (int)this.mGameTimer;
            if (this.mGameMode == (int)GameMode.Normal)
            {
                // Collecting the goal in Normal mode does not end the game; the goal and the
                // players are reset and play continues until the clock runs out.
                if (this.mGoal != null && this.mGoal.GetCollected())
                {
                    this.mGoal.Reset();
                    GameLogic.ResetPlayers();
                }
                if (this.mGameTimer < 0f)
                {
                    // Once the timer is negative, this flag is rewritten on every later frame.
                    mSettings["show_menus"] = (int)LevelMode.Acquire;
                }
            }
            else if (this.mGameMode == (int)GameMode.TimeTrial)
            {
                // When the current coin is deleted, either the path is complete or the coin for
                // mPathCount is spawned and the index is post-incremented. For example, after
                // entry 21 is taken mPathCount equals 22, which equals Count, so the next check
                // reports completion.
                if (this.mPathTarget != null && this.mPathTarget.Deleted)
                {
                    if (this.mPathCount >= this.mTimeTrialPath.Count)
                    {
                        // mPathTarget still refers to the deleted coin, so this branch runs again
                        // on every later frame.
                        mSettings["show_menus"] = (int)LevelMode.TimeTrial;
                    }
                    else
                    {
                        this.mPathTarget = new CoinPawn(this.mTimeTrialPath[this.mPathCount++], false, mResources);
                        this.AddPawn(this.mPathTarget);
                        this.mPlayer0.Target = this.mPathTarget;
                    }
                }
                // This check runs after the path check. If the last coin is taken on the frame the
                // timer runs out, TimeTrialTimeout overwrites TimeTrial.
                if (this.mGameTimer < 0f)
                {
                    mSettings["show_menus"] = (int)LevelMode.TimeTrialTimeout;
                }
            }
            else if (this.mGameMode == (int)GameMode.Levels)
            {
                // Reaching the goal copies the remaining lives back into the settings before
                // requesting the level change, so the next level starts with the same count.
                if (this.mGoal != null && this.mGoal.GetCollected())
                {
                    mSettings["lives"] = this.mPlayer0.Lives;
                    mSettings["change_level"] = 2;
                }
                // Running out of lives is checked after the goal, so when both happen on the same
                // frame, both keys are written.
                if (this.mPlayer0.Lives <= 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.StoryGameOver;
                }
            }
            base.Update(mGameTime, mParticleManager, mResources, mSettings);
        }

        /// <summary>
        /// Everything here goes through one additive batch. The position of target C equals its
        /// origin, so C is drawn with its top-left corner at the screen origin and tinted with a
        /// bluish half-alpha colour. C holds what DrawPreProcess rendered, so that pass has to run
        /// earlier in the same frame for the overlay to be current.
        /// </summary>
        public override void DrawForeground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            mSpriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);
            Texture2D texture = this.mRenderTargetC.GetTexture();
            Vector2 origin = new Vector2(texture.Width, texture.Height) / 2f;
            mSpriteBatch.Draw(texture, origin, null, new Color(170, 170, 255, 128), 0f, origin, new Vector2(1f, 1f), SpriteEffects.None, 0f);
            // Pawns and level art are drawn at zoom modifier 1, unlike the 1.4 used for the
            // reflection copy.
            DrawPawns(mSpriteBatch, new Vector2(0, 0), new Vector2(1f), 1f, mCamera, mResources);
            DrawLevel(mSpriteBatch, mResources, mCamera, 1f);
            // Test-texture strips scaled 4 by 15 mark the left edge at x -512 and the right edge
            // at mBoundary.X.
            mCamera.DrawSprite(mSpriteBatch, mTestTexture, new Vector2(-512f, 0f), Color.White, 0f, new Vector2(), new Vector2(4f, 15f), SpriteEffects.None, 1f);
            mCamera.DrawSprite(mSpriteBatch, mTestTexture, new Vector2(mBoundary.X, 35), Color.White, 0f, new Vector2(), new Vector2(4f, 15f), SpriteEffects.None, 1f);
            base.DrawForeground(mSpriteBatch, mResources, mCamera);
            mSpriteBatch.End();
        }

        /// <summary>
        /// Draws the tree layer and then the ladders at normal zoom, both additively in one batch.
        /// </summary>
        public override void DrawBackground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            mSpriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);
            DrawTrees(mSpriteBatch, mResources, mCamera);
            DrawLadders(mSpriteBatch, mResources, mCamera, 1f);
            mSpriteBatch.End();
        }

        /// <summary>
        /// Runs three passes. The trees go into B; a vertically flipped backdrop plus ladders,
        /// pawns, level art and edge markers at zoom modifier 1.4 go into A; then A is drawn into C
        /// through the Distort effect. Restoring render target 0 to null at the end sends later
        /// drawing to the back buffer again.
        /// </summary>
        public override void DrawPreProcess(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            mSpriteBatch.GraphicsDevice.SetRenderTarget(0, this.mRenderTargetB);
            // Clearing to transparent gives the additive draws an empty target to add onto.
            mSpriteBatch.GraphicsDevice.Clear(Color.TransparentWhite);
            mSpriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);
            this.DrawTrees(mSpriteBatch, mResources, mCamera);
            mSpriteBatch.End();
            mSpriteBatch.GraphicsDevice.SetRenderTarget(0, this.mRenderTargetA);
            // A is cleared like B, as additive blending adds onto whatever the target holds.
            mSpriteBatch.GraphicsDevice.Clear(Color.TransparentWhite);
            // One zoom modifier shared by every layer of the reflection, except the flipped
            // backdrop, which uses its own value of 0.95.
            float reflectionZoom = 1.4f;
            mSpriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);
            Vector2 position = this.mBoundary / 2f;
            Vector2 origin = new Vector2(this.mBackgroundTexture.Width, this.mBackgroundTexture.Height) / 2f;
            mCamera.DrawSprite(mSpriteBatch, this.mBackgroundTexture, position, new Color(255, 255, 255, 255), 0f, origin, new Vector2(1.15f, 1.15f), SpriteEffects.FlipVertically, 0.95f);
            this.DrawLadders(mSpriteBatch, mResources, mCamera, reflectionZoom);
            DrawPawns(mSpriteBatch, new Vector2(0, 0), new Vector2(1f), reflectionZoom, mCamera, mResources);
            DrawLevel(mSpriteBatch, mResources, mCamera, reflectionZoom);
            mCamera.DrawSprite(mSpriteBatch, this.mTestTexture, new Vector2(-512f, 0f), Color.White, 0f, new Vector2(), new Vector2(4f, 15f), SpriteEffects.None, reflectionZoom);
            mCamera.DrawSprite(mSpriteBatch, this.mTestTexture, new Vector2(this.mBoundary.X, 0), Color.White, 0f, new Vector2(), new Vector2(4f, 15f), SpriteEffects.None, reflectionZoom);
            mSpriteBatch.End();
            mSpriteBatch.GraphicsDevice.SetRenderTarget(0, this.mRenderTargetC);
            mSpriteBatch.GraphicsDevice.Clear(Color.TransparentWhite);
            // A and B are bound to sampler slots 1 and 2 so the Distort shader can read both while
            // drawing A.
            mSpriteBatch.GraphicsDevice.Textures[1] = this.mRenderTargetA.GetTexture();
            mSpriteBatch.GraphicsDevice.Textures[2] = this.mRenderTargetB.GetTexture();
            // Immediate sort mode submits the sprite during the effect pass, so the Distort pass
            // applies to it; deferred sorting would submit it only at End, after the pass has
            // ended.
            mSpriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Immediate, SaveStateMode.None);
            this.mDistortEffect.Begin();
            this.mDistortEffect.Techniques[0].Passes[0].Begin();
            mSpriteBatch.Draw(this.mRenderTargetA.GetTexture(), new Vector2(0f, 0f), Color.White);
            this.mDistortEffect.Techniques[0].Passes[0].End();
            this.mDistortEffect.End();
            mSpriteBatch.End();
            mSpriteBatch.GraphicsDevice.SetRenderTarget(0, null);
        }

        /// <summary>
        /// Draws the foreground layout at the world origin and an ice sprite centred on each moving
        /// platform. The zoom modifier lets the normal pass (1.0) and the reflection pass (1.4)
        /// share this routine.
        /// </summary>
        private void DrawLevel(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera, float mZoomModify)
        {
            mCamera.DrawSprite(mSpriteBatch, this.mForegroundTexture, new Vector2(0f, 0f), Color.White, 0f, new Vector2(), new Vector2(1f),
                SpriteEffects.None, mZoomModify);
            Vector2 origin = new Vector2(mIcePlatform.Width, mIcePlatform.Height) / 2f;
            // The platform sprite is scaled unevenly, 0.55 across and 0.46 down.
            Vector2 scale = new Vector2(0.55f, 0.46f);
            mCamera.DrawSprite(mSpriteBatch, this.mIcePlatform, this.mMovingPlatform0.Position, Color.White, 0f, origin, scale,
                SpriteEffects.None, mZoomModify);
            mCamera.DrawSprite(mSpriteBatch, this.mIcePlatform, this.mMovingPlatform1.Position, Color.White, 0f, origin, scale,
                SpriteEffects.None, mZoomModify);
            mCamera.DrawSprite(mSpriteBatch, this.mIcePlatform, this.mMovingPlatform2.Position, Color.White, 0f, origin, scale,
                SpriteEffects.None, mZoomModify);
            mCamera.DrawSprite(mSpriteBatch, this.mIcePlatform, this.mMovingPlatform3.Position, Color.White, 0f, origin, scale,
                SpriteEffects.None, mZoomModify);
        }

        /// <summary>
        /// Centres one ladder sprite on each trigger area's position, so moving an area in the
        /// constructor also moves its drawing.
        /// </summary>
        private void DrawLadders(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera, float mZoomModify)
        {
            Vector2 origin = new Vector2(mLadder.Width, mLadder.Height) / 2f;
            for (int i = 0; i < this.mLadders.Length; i++)
            {
                mCamera.DrawSprite(mSpriteBatch, this.mLadder, this.mLadders[i].Position, Color.White, 0f, origin, new Vector2(1f), SpriteEffects.None, mZoomModify);
            }
        }

        /// <summary>
        /// Draws the background texture centred on the level, scaled by 2.5 with zoom modifier 1.2.
        /// DrawBackground and the B target pass both use it, so the two tree layers line up.
        /// </summary>
        private void DrawTrees(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            Vector2 position = this.mBoundary / 2f;
            Vector2 origin = new Vector2(this.mBackgroundTexture.Width, this.mBackgroundTexture.Height) / 2f;
            mCamera.DrawSprite(mSpriteBatch, this.mBackgroundTexture, position, Color.White, 0f, origin, new Vector2(2.5f, 2.5f), SpriteEffects.None, 1.2f);
        }
    }
}
