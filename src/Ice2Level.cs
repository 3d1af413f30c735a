/*
 * Builds one level, runs its per-frame rules and renders it in layers. The constructor lays out
 * fixed blocks, five moving platforms, two ladder trigger areas and an ordered list of checkpoint
 * positions. Initalize calls StartGame to spawn the players, then adds the pawns for the selected
 * mode and the hazards shared by every mode. Each Update moves the platforms along sine curves
 * driven by the counter k, counts the timer down and reports results by writing keys into the
 * shared settings dictionary. DrawPreProcess fills three render targets, and DrawForeground then
 * draws the distorted result from target C behind the level, so GetResources must have run before
 * any draw method uses the textures or mBoundary.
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
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using KittyRun.Scenes.Main;

namespace KittyRun
{
    /// <summary>
    /// Level logic sits in Update and drawing sits in the Draw* overrides; the fields below carry
    /// state between the constructor, GetResources, Initalize and those calls.
    /// </summary>
    class Ice2Level : PetsLevel
    {
        /// <summary>
        /// Seconds left on the clock. Initalize sets it to 260 (Normal), 650 (TimeTrial) or -1
        /// (Levels). Every Update subtracts elapsed time from it, and only the Normal and TimeTrial
        /// branches compare it with zero.
        /// </summary>
        private float mGameTimer;
        /// <summary>
        /// mForegroundTexture also sets mBoundary in GetResources, so its pixel size defines the
        /// level extent used for boundary sprites and background centring.
        /// </summary>
        private Texture2D mForegroundTexture, mBackgroundTexture, mLadder, mSkyTexture, mIcePlatform, mTestTexture;

        private Effect mDistortEffect, mColorMultiply;
        /// <summary>
        /// B receives the trees alone, A receives the zoomed scene, and C receives A run through
        /// mDistortEffect with A and B bound as extra textures; DrawForeground draws C.
        /// </summary>
        private RenderTarget2D mRenderTargetA, mRenderTargetB, mRenderTargetC;

        /// <summary>
        /// All five are registered as geometry in the constructor, but their constructor positions
        /// last only until the first Update, which overwrites every one from k.
        /// </summary>
        private Block mMovingPlatform0, mMovingPlatform1, mMovingPlatform2, mMovingPlatform3, mMovingPlatform4;
        private PlayerPawn mPlayer0, mPlayer1, mPlayer2, mPlayer3;
        /// <summary>
        /// The array length drives the DrawLadders loop, so a ladder added here is drawn without
        /// further changes.
        /// </summary>
        private Area[] mLadders = new Area[2];

        /// <summary>
        /// Checkpoints are visited strictly in list order: index 0 is spawned in Initalize and each
        /// later one is spawned in Update when the previous coin is deleted.
        /// </summary>
        private List<Vector2> mTimeTrialPath;
        /// <summary>
        /// Index of the next checkpoint to spawn; when it reaches mTimeTrialPath.Count, deleting
        /// the current coin ends the trial.
        /// </summary>
        private int mPathCount;
        private CoinPawn mPathTarget;

        private GoalPawn mGoal;

        /// <summary>
        /// Phase counter shared by all moving platforms; fed to MathHelper.ToRadians, so it acts as
        /// degrees. Reset to 0 in Initalize and advanced by a fixed 0.6 per Update call, not by
        /// elapsed time.
        /// </summary>
        private float k;

        /// <summary>
        /// Only geometry and fixed data are built here; pawns need the ResourceLibrary and are
        /// created later in Initalize.
        /// </summary>
        public Ice2Level()
        {
            AddGeometry(new Block(new Vector2(1350, 1726), new Vector2(2700, 94), 1f));

            // Two 5070-tall blocks, one at x 120 and one at x 2864, close off the left and right
            // sides of the play area.
            AddGeometry(new Block(new Vector2(2864, 631), new Vector2(330, 5070), 1f));
            AddGeometry(new Block(new Vector2(120, 631), new Vector2(330, 5070), 1f));
            AddGeometry(new Block(new Vector2(1270, 1444), new Vector2(1350, 94), 1f));
            AddGeometry(new Block(new Vector2(522, 878), new Vector2(498, 94), 1f));
            AddGeometry(new Block(new Vector2(2440, 888), new Vector2(530, 94), 1f));
            AddGeometry(new Block(new Vector2(1470, 330), new Vector2(1350, 94), 1f));
            AddGeometry(new Block(new Vector2(370, 1444), new Vector2(300, 94), 1f));
            AddGeometry(new Block(new Vector2(2405, 1444), new Vector2(750, 94), 1f));

            // Platforms 1 to 4 share the same start position; Update gives each its own path
            // before anything is drawn.
            mMovingPlatform0 = new Block(new Vector2(1273, 1179), new Vector2(170, 40), 1f);
            mMovingPlatform1 = new Block(new Vector2(465, 1138), new Vector2(170, 40), 1f);
            mMovingPlatform2 = new Block(new Vector2(465, 1138), new Vector2(170, 40), 1f);
            mMovingPlatform3 = new Block(new Vector2(465, 1138), new Vector2(170, 40), 1f);
            mMovingPlatform4 = new Block(new Vector2(465, 1138), new Vector2(170, 40), 1f);
            AddGeometry(mMovingPlatform0);
            AddGeometry(mMovingPlatform1);
            AddGeometry(mMovingPlatform2);
            AddGeometry(mMovingPlatform3);
            AddGeometry(mMovingPlatform4);

            // Both areas carry the tag "ladder" and are registered as triggers; their Position
            // also serves as the centre point where DrawLadders places the ladder texture.
            mLadders[0] = new Area(new Vector2(554, 1553), new Vector2(14, 335), "ladder");
            mLadders[1] = new Area(new Vector2(1993, 1553), new Vector2(14, 335), "ladder");
            AddTrigger(mLadders[0]);
            AddTrigger(mLadders[1]);

            // 17 points in total, so a full trial spawns 17 checkpoint coins.
            mTimeTrialPath = new List<Vector2>();
            mTimeTrialPath.Add(new Vector2(681.5278f, 1365));
            mTimeTrialPath.Add(new Vector2(958.7173f, 1365));
            mTimeTrialPath.Add(new Vector2(1685.317f, 1365));
            mTimeTrialPath.Add(new Vector2(1351.074f, 1246.015f));
            mTimeTrialPath.Add(new Vector2(1304.02f, 1042.777f));
            mTimeTrialPath.Add(new Vector2(832.4554f, 791.2505f));
            mTimeTrialPath.Add(new Vector2(382.0638f, 798.9998f));
            mTimeTrialPath.Add(new Vector2(748.2394f, 798.9998f));
            mTimeTrialPath.Add(new Vector2(462.3947f, 587.1686f));
            mTimeTrialPath.Add(new Vector2(720.1512f, 143.927f));
            mTimeTrialPath.Add(new Vector2(1044.277f, 164.5615f));
            mTimeTrialPath.Add(new Vector2(2554.55f, 145.9803f));
            mTimeTrialPath.Add(new Vector2(2226.468f, 808.9998f));
            mTimeTrialPath.Add(new Vector2(1799.132f, 752.4177f));
            mTimeTrialPath.Add(new Vector2(1885.899f, 1365));
            mTimeTrialPath.Add(new Vector2(1289.219f, 1647));
            mTimeTrialPath.Add(new Vector2(1331.122f, 1365));
        }

        /// <summary>
        /// Order matters: StartGame must run before the mode branches, because the TimeTrial branch
        /// writes mPlayer0.Target and the Levels ghost targets mPlayer0. mGameMode is read only
        /// after base.Initalize has run.
        /// </summary>
        public override void Initalize(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            base.Initalize(mSettings, mWorld, mCamera, mControlManagers, mResources);
            AudioManager.SetSong(3);

            // Zeroing k gives every run the same platform phase, whatever k reached in a previous
            // play of this level.
            k = 0;
            mCamera.MaxZoom = 3.15f;
            mCamera.SetBorders(100, -100, 90, 90);
            StartGame(mSettings, mWorld, mCamera, mControlManagers, mResources);

            GhostPawn ghostPawn;

            // Normal mode: a 260 s round with the goal, four coin groups (5 coins each, 20 in all)
            // and the power-ups.
            if (mGameMode == (int)GameMode.Normal)
            {
                mGameTimer = 260;
                mGoal = new GoalPawn(new Vector2(2450, 153), mResources);
                AddPawn(mGoal);

                AddCoinGroup(new Vector2(1580, 252), mResources);
                AddCoinGroup(new Vector2(1270, 980), mResources);
                AddCoinGroup(new Vector2(1080, 252), mResources);
                AddCoinGroup(new Vector2(1340, 252), mResources);

                AddPowerUps(mResources);
            }
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                // TimeTrial: only the first checkpoint coin exists at start. mPathCount starts at
                // 1 so that Update spawns index 1 next.
                mGameTimer = 650;
                mPathTarget = new CoinPawn(mTimeTrialPath[0], false, mResources);
                mPlayer0.Target = mPathTarget;
                AddPawn(mPathTarget);
                mPathCount = 1;
            }
            else if (mGameMode == (int)GameMode.Levels)
            {
                // Levels mode: the timer starts negative and is never checked in this branch. It
                // keeps counting down and is still written to game_timer.
                mGameTimer = -1;
                mGoal = new GoalPawn(new Vector2(2450, 153), mResources);
                AddPawn(mGoal);

                AddPowerUps(mResources);

                // Reading "story_iteration" with the dictionary indexer throws
                // KeyNotFoundException if the key is missing. The ghost appears only on iterations
                // above zero, at y 1398 - 177 = 1221, and targets mPlayer0.
                if (mSettings["story_iteration"] > 0)
                {
                    ghostPawn = new GhostPawn(new Vector2(1000, 1398 - 177), mResources);
                    ghostPawn.Target = mPlayer0;
                    AddPawn(ghostPawn);
                }
            }

            // From here on, pawns are added in every mode. The dragon's numeric constructor
            // argument and Frequency are passed through unchanged.
            DragonPawn dp = new DragonPawn(new Vector2(2670, 1110), 4634673, mResources);
            dp.Frequency = 200;
            Pawn batPawn = new BatPawn(new Vector2(1420, 220), mResources);
            AddPawn(batPawn);
            AddPawn(dp);


            Pawn spikesPawn = new SpikesPawn(new Vector2(800, 1387), mResources);
            Pawn spikesPawn2 = new SpikesPawn(new Vector2(1780, 1387), mResources);
            AddPawn(spikesPawn);
            AddPawn(spikesPawn2);

            // Each trap is linked to its own ButtonPawn through Button. This trap sits near the
            // right side at x 2700 and points left (-1, 0) with magnitude 350. The second sits
            // near the left side at x 285 and points right (1, 0) with magnitude 430, so both face
            // the level interior.
            Trap0Pawn trapPawn = new Trap0Pawn(new Vector2(2700, 396), mResources);
            ButtonPawn buttonPawn0 = new ButtonPawn(new Vector2(2380, 1363), mResources);

            trapPawn.Direction = new Vector2(-1, 0);
            trapPawn.Magnitude = 350;
            trapPawn.Button = buttonPawn0;

            AddPawn(trapPawn);
            AddPawn(buttonPawn0);


            Trap0Pawn trapPawn2 = new Trap0Pawn(new Vector2(285, 743), mResources);
            ButtonPawn buttonPawn1 = new ButtonPawn(new Vector2(402, 1363), mResources);

            trapPawn2.Direction = new Vector2(1, 0);
            trapPawn2.Magnitude = 430;
            trapPawn2.Button = buttonPawn1;

            AddPawn(trapPawn2);
            AddPawn(buttonPawn1);
        }

        /// <summary>
        /// Six power-ups at fixed positions, used by the Normal and Levels modes. They are added in
        /// a different order from the one they are declared in.
        /// </summary>
        private void AddPowerUps(ResourceLibrary mResources)
        {
            Pawn fishCoin0 = new PowerUpPawn(new Vector2(960, 210), mResources);
            Pawn fishCoin1 = new PowerUpPawn(new Vector2(980, 577), mResources);

            Pawn fishCoin4 = new PowerUpPawn(new Vector2(1580, 1330), mResources);
            Pawn fishCoin5 = new PowerUpPawn(new Vector2(1100, 1330), mResources);

            Pawn fishCoin8 = new PowerUpPawn(new Vector2(514, 572), mResources);
            Pawn fishCoin9 = new PowerUpPawn(new Vector2(2445, 572), mResources);

            AddPawn(fishCoin0);
            AddPawn(fishCoin5);
            AddPawn(fishCoin1);
            AddPawn(fishCoin4);
            AddPawn(fishCoin8);
            AddPawn(fishCoin9);
        }

        /// <summary>
        /// Five coins in two rows relative to v: three at x offsets 0, 80 and 160, and two at 40
        /// and 120 with y reduced by 50. Example: v = (1580, 252) gives coins at (1580,252),
        /// (1660,252), (1740,252), (1620,202) and (1700,202).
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
        /// Reads "game_mode" straight from the settings rather than mGameMode. Every player spawns
        /// at y 1600, and each gets SlippyMode, an AddPawn, a camera SetTarget and
        /// GameLogic.AddPlayer.
        /// </summary>
        public void StartGame(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            float startY = 1600;

            if (mSettings["game_mode"] == (int)GameMode.Normal)
            {
                // A slot value of -1 means no player, so in Normal mode any of mPlayer0 to
                // mPlayer3 can stay null. The value otherwise selects the pawn class, and any
                // value other than Kitty, Doggy or Bunny falls through to LizardPawn.
                if (mSettings["player_1"] != -1)
                {
                    Vector2 start = new Vector2(1693, startY);

                    int mChar = mSettings["player_1"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer0 = (new KittyPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer0 = (new DogPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer0 = (new BunnyPawn(start, mResources));
                    else
                        mPlayer0 = (new LizardPawn(start, mResources));

                    // Slot n uses mControlManagers[n], so the array needs four entries whenever
                    // player_4 is set. Profile keeps the raw character value.
                    mPlayer0.SetControlManager(mControlManagers[0]);
                    mPlayer0.Profile = mSettings["player_1"];
                    mPlayer0.SlippyMode = true;
                    AddPawn(mPlayer0);
                    mCamera.SetTarget(mPlayer0);

                    //add it to player stuff
                    GameLogic.AddPlayer(mPlayer0);
                }
                if (mSettings["player_2"] != -1)
                {
                    // Normal-mode start x positions are 1693, 2293, 1146 and 1254 for players 1 to
                    // 4.
                    Vector2 start = new Vector2(2293, startY);
                    int mChar = mSettings["player_2"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer1 = (new KittyPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer1 = (new DogPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer1 = (new BunnyPawn(start, mResources));
                    else
                        mPlayer1 = (new LizardPawn(start, mResources));

                    mPlayer1.SetControlManager(mControlManagers[1]);
                    mPlayer1.Profile = mSettings["player_2"];
                    mPlayer1.SlippyMode = true;
                    AddPawn(mPlayer1);
                    mCamera.SetTarget(mPlayer1);

                    GameLogic.AddPlayer(mPlayer1);
                }
                if (mSettings["player_3"] != -1)
                {
                    Vector2 start = new Vector2(1146, startY);
                    int mChar = mSettings["player_3"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer2 = (new KittyPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer2 = (new DogPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer2 = (new BunnyPawn(start, mResources));
                    else
                        mPlayer2 = (new LizardPawn(start, mResources));

                    mPlayer2.SetControlManager(mControlManagers[2]);
                    mPlayer2.Profile = mSettings["player_3"];
                    mPlayer2.SlippyMode = true;
                    AddPawn(mPlayer2);
                    mCamera.SetTarget(mPlayer2);

                    GameLogic.AddPlayer(mPlayer2);
                }
                if (mSettings["player_4"] != -1)
                {
                    Vector2 start = new Vector2(1254, startY);
                    int mChar = mSettings["player_4"];
                    if (mChar == (int)PlayerPawn.PawnType.Kitty)
                        mPlayer3 = (new KittyPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                        mPlayer3 = (new DogPawn(start, mResources));
                    else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                        mPlayer3 = (new BunnyPawn(start, mResources));
                    else
                        mPlayer3 = (new LizardPawn(start, mResources));

                    mPlayer3.SetControlManager(mControlManagers[3]);
                    mPlayer3.Profile = mSettings["player_4"];
                    mPlayer3.SlippyMode = true;
                    AddPawn(mPlayer3);
                    mCamera.SetTarget(mPlayer3);

                    GameLogic.AddPlayer(mPlayer3);
                }
            }
            else if (mSettings["game_mode"] == (int)GameMode.TimeTrial || mSettings["game_mode"] == (int)GameMode.Levels)
            {
                // Single-player modes always build mPlayer0 from player_1, and the
                // "main_controller" setting picks which control manager drives it.
                Vector2 start = new Vector2(423, startY);
                int controller = mSettings["main_controller"];
                int mChar = mSettings["player_1"];
                if (mChar == (int)PlayerPawn.PawnType.Kitty)
                    mPlayer0 = (new KittyPawn(start, mResources));
                else if (mChar == (int)PlayerPawn.PawnType.Doggy)
                    mPlayer0 = (new DogPawn(start, mResources));
                else if (mChar == (int)PlayerPawn.PawnType.Bunny)
                    mPlayer0 = (new BunnyPawn(start, mResources));
                else
                    mPlayer0 = (new LizardPawn(start, mResources));
                mPlayer0.Profile = mSettings["player_1"];

                mPlayer0.SetControlManager(mControlManagers[controller]); 
                mPlayer0.SlippyMode = true;
                AddPawn(mPlayer0);
                mCamera.SetTarget(mPlayer0);

                GameLogic.AddPlayer(mPlayer0);
            }

            // Lives come from settings only in Levels mode. Update writes them back to "lives"
            // when the goal is collected, so the count carries into the next level.
            if (mSettings["game_mode"] == (int)GameMode.Levels)
            {
                mPlayer0.Lives = mSettings["lives"];
            }
        }

        /// <summary>
        /// Everything is fetched by string key. mBoundary is taken from the foreground texture's
        /// size here, so nothing that reads mBoundary may run before this call. base.GetResources
        /// runs last.
        /// </summary>
        public override void GetResources(ResourceLibrary mResources)
        {
            mTestTexture = mResources.GetTexture("testblock");

            mRenderTargetA = mResources.GetRenderTarget("target_a");
            mRenderTargetB = mResources.GetRenderTarget("target_b");
            mRenderTargetC = mResources.GetRenderTarget("target_c");
            mDistortEffect = mResources.GetEffect("Distort");
            mColorMultiply = mResources.GetEffect("ColorMultiply");

            mForegroundTexture = mResources.GetTexture("layout3_front");
            mLadder = mResources.GetTexture("ladder_ice");

            mBackgroundTexture = mResources.GetTexture("ice0");
            mSkyTexture = mResources.GetTexture("sky0");
            mIcePlatform = mResources.GetTexture("ice_platform");

            mBoundary = new Vector2(mForegroundTexture.Width, mForegroundTexture.Height);

            base.GetResources(mResources);
        }

        public override void Update(GameTime mGameTime, ParticleManager mParticleManager, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            // Platform 0 traces a Lissajous loop around (1370, 1179) with radius 135. x uses k*0.5
            // (period 720) and y uses k (period 360). Example: k = 180 gives sin 90° = 1 and cos
            // 180° = -1, so the platform is at (1505, 1044).
            float mX = (float)Math.Sin(MathHelper.ToRadians(k * 0.5f)) * 135;
            float mY = (float)Math.Cos(MathHelper.ToRadians(k)) * 135;
            Vector2 mPos = new Vector2(1370 + mX, 1179 + mY);
            mMovingPlatform0.SetPosition(mPos);

            // Platform 1 bobs vertically by ±240 around (1000, 800). At k/4 the cycle repeats
            // every 1440 of k.
            mY = (float)Math.Sin(MathHelper.ToRadians(k / 4)) * 240;
            mPos = new Vector2(1000, 800 + mY);
            mMovingPlatform1.SetPosition(mPos);

            // x and y use the same sine with opposite signs, so platform 2 slides along a diagonal
            // line through (1898, 970): as y rises by up to 125, x falls by up to 120.
            mX = -(float)Math.Sin(MathHelper.ToRadians(k)) * 120;
            mY = (float)Math.Sin(MathHelper.ToRadians(k)) * 125;
            mPos = new Vector2(1898 + mX, 970 + mY);
            mMovingPlatform2.SetPosition(mPos);

            // Platforms 3 and 4 bob by ±230 and ±238 around y 515, on the left and right sides.
            // Their rates differ (k*0.5 against k*1.3, periods 720 and about 277), so they drift
            // out of step.
            mY = (float)Math.Sin(MathHelper.ToRadians(k * 0.5f)) * 230;
            mPos = new Vector2(545, 515 + mY);
            mMovingPlatform3.SetPosition(mPos);

            mY = (float)Math.Sin(MathHelper.ToRadians(k * 1.3f)) * 238;
            mPos = new Vector2(2380, 515 + mY);
            mMovingPlatform4.SetPosition(mPos);

            // The step is per call, so platform speed follows the update rate. For example, 600
            // updates give k = 360, one full cycle of platform 0's y motion.
            k += 0.6f;

            //increment gametimer
            float mElapsedTime = (float)mGameTime.ElapsedGameTime.TotalSeconds;
            // The (int) cast truncates toward zero: 259.7 shows as 259, and -0.5 still shows as 0
            // until the timer passes -1.
            mGameTimer -= mElapsedTime;
            mSettings["game_timer"] = (int)mGameTimer;//set it in the settings so text can display it

            if (mGameMode == (int)GameMode.Normal)
            {
                // A collected goal in Normal mode does not end the round. The goal and the players
                // are reset and play continues until the timer drops below zero.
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
                //keep going to the next checkpoint
                if (mPathTarget != null && mPathTarget.Deleted)
                {
                    if (mPathCount >= mTimeTrialPath.Count)
                    {
                        mSettings["show_menus"] = (int)LevelMode.TimeTrial;//you win!
                    }
                    else
                    {
                        mPathTarget = new CoinPawn(mTimeTrialPath[mPathCount++], false, mResources);
                        AddPawn(mPathTarget);
                        mPlayer0.Target = mPathTarget;
                    }
                }

                // This check comes after the checkpoint check, so if the last coin and the timeout
                // land in the same frame, TimeTrialTimeout is the value left in "show_menus".
                if (mGameTimer < 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.TimeTrialTimeout;
                }
            }
            else if (mGameMode == (int)GameMode.Levels)
            {
                //go to next level
                if (mGoal != null && mGoal.GetCollected())
                {
                    // Lives are saved before "change_level" is set so that the next level can read
                    // them back. 4 is written as the value of "change_level".
                    mSettings["lives"] = mPlayer0.Lives;
                    mSettings["change_level"] = 4;
                }

                // Checked on every frame; once lives reach zero or below, StoryGameOver is written
                // on each Update.
                if (mPlayer0.Lives <= 0)
                {
                    mSettings["show_menus"] = (int)LevelMode.StoryGameOver;
                }
            }


            // Called after this frame's platform positions and settings writes, so the base update
            // sees them.
            base.Update(mGameTime, mParticleManager, mResources, mSettings);
        }

        /// <summary>
        /// Draws the distorted target C first, so it lies beneath the pawns, level and boundary
        /// sprites in deferred mode. C holds whatever the latest DrawPreProcess rendered into it.
        /// </summary>
        public override void DrawForeground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            //draw previous
            Texture2D mTempMain = mRenderTargetC.GetTexture();
            // Using the texture centre as both position and origin places C's top-left at screen
            // (0, 0), unscaled. The colour tints it blue-ish at alpha 128.
            Vector2 mMidPoint = new Vector2(mTempMain.Width, mTempMain.Height) / 2;
            mSpriteBatch.Draw(mTempMain, mMidPoint, null, new Color(170, 170, 255, 128), 0, mMidPoint, new Vector2(1, 1), SpriteEffects.None, 0);

            DrawPawns(mSpriteBatch, new Vector2(0, 0), new Vector2(1, 1), 1, mCamera, mResources);
            DrawLevel(mSpriteBatch, mResources, mCamera, 1f);

            //draw boundaries
            mCamera.DrawSprite(mSpriteBatch, mTestTexture, new Vector2(-512, 0), Color.White, 0, Vector2.Zero, new Vector2(4, 15), SpriteEffects.None, 1f);
            mCamera.DrawSprite(mSpriteBatch, mTestTexture, new Vector2(mBoundary.X, 0), Color.White, 0, Vector2.Zero, new Vector2(4, 15), SpriteEffects.None, 1f);

            base.DrawForeground(mSpriteBatch, mResources, mCamera);

            mSpriteBatch.End();
        }

        /// <summary>
        /// Deferred sorting draws in call order, so the ladders land on top of the trees.
        /// </summary>
        public override void DrawBackground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            DrawTrees(mSpriteBatch, mResources, mCamera);
            DrawLadders(mSpriteBatch, mResources, mCamera, 1f);

            mSpriteBatch.End();
        }

        /// <summary>
        /// Three passes in a fixed order: B gets the trees, A gets the zoomed scene, and C gets A
        /// through mDistortEffect. C must come last because it samples A and B.
        /// </summary>
        public override void DrawPreProcess(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            //background trees
            {
                //unaltered drawing
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mRenderTargetB);
                // Clearing to transparent lets the later passes composite through the empty areas.
                mSpriteBatch.GraphicsDevice.Clear(Color.TransparentWhite);
                mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

                DrawTrees(mSpriteBatch, mResources, mCamera);

                mSpriteBatch.End();
            }

            ///first target
            {
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mRenderTargetA);
                mSpriteBatch.GraphicsDevice.Clear(Color.TransparentWhite);

                // The same 1.4 factor is passed to every sprite drawn into A, so all layers in
                // this pass share one zoom.
                float mZoomModify = 1.4f;//this is used for the background effect
                mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

                //draw sky sprite
                Vector2 mMidDimensions = mBoundary / 2;
                Vector2 mMidTexture = new Vector2(mBackgroundTexture.Width, mBackgroundTexture.Height) / 2;
                // The backdrop here is scaled 1.15, flipped horizontally and drawn with factor
                // 0.95, unlike the 2.5 scale and 1.2 factor used by DrawTrees.
                mCamera.DrawSprite(mSpriteBatch, mBackgroundTexture, mMidDimensions, new Color(255, 255, 255, 255), 0, mMidTexture, new Vector2(1.15f, 1.15f), SpriteEffects.FlipHorizontally, 0.95f);
                DrawLadders(mSpriteBatch, mResources, mCamera, mZoomModify);

                DrawPawns(mSpriteBatch, new Vector2(0, 0), new Vector2(1, 1), mZoomModify, mCamera, mResources);
                DrawLevel(mSpriteBatch, mResources, mCamera, mZoomModify);
                mCamera.DrawSprite(mSpriteBatch, mTestTexture, new Vector2(-512, 0), Color.White, 0, Vector2.Zero, new Vector2(4, 15), SpriteEffects.None, mZoomModify);
                mCamera.DrawSprite(mSpriteBatch, mTestTexture, new Vector2(mBoundary.X, 0), Color.White, 0, Vector2.Zero, new Vector2(4, 15), SpriteEffects.None, mZoomModify);

                mSpriteBatch.End();
            }

            {
                //rendertarget c will have the final effect
                mSpriteBatch.GraphicsDevice.SetRenderTarget(0, mRenderTargetC);
                mSpriteBatch.GraphicsDevice.Clear(Color.TransparentWhite);

                // Slots 1 and 2 expose A and B to the effect's shader, while slot 0 receives A
                // through the sprite draw below.
                mSpriteBatch.GraphicsDevice.Textures[1] = mRenderTargetA.GetTexture();
                mSpriteBatch.GraphicsDevice.Textures[2] = mRenderTargetB.GetTexture();

                // Immediate sorting is required so that the sprite is drawn while the effect pass
                // is active. With deferred sorting the draw would happen at End, after the pass
                // had ended.
                mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                mDistortEffect.Begin();
                mDistortEffect.Techniques[0].Passes[0].Begin();
                mSpriteBatch.Draw(mRenderTargetA.GetTexture(), Vector2.Zero, Color.White);
                mDistortEffect.Techniques[0].Passes[0].End();
                mDistortEffect.End();

                mSpriteBatch.End();
            }

            //back to default target
            mSpriteBatch.GraphicsDevice.SetRenderTarget(0, null);
        }

        /// <summary>
        /// Shared by DrawForeground (factor 1) and the A pass (factor 1.4). The foreground texture
        /// is drawn at the world origin unscaled, and each platform sprite is centred on its
        /// block's Position.
        /// </summary>
        private void DrawLevel(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera, float mZoomModify)
        {
            mCamera.DrawSprite(mSpriteBatch, mForegroundTexture, Vector2.Zero, Color.White, 0, Vector2.Zero, new Vector2(1, 1), SpriteEffects.None, mZoomModify);
            //draw moving platforms
            Vector2 mSize = new Vector2(mIcePlatform.Width, mIcePlatform.Height) / 2;
            // The sprite scale is fixed and does not come from the blocks' 170×40 size passed to
            // their constructors.
            Vector2 mScale = new Vector2(0.55f, 0.46f);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform0.Position, Color.White, 0, mSize, mScale, SpriteEffects.None, mZoomModify);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform1.Position, Color.White, 0, mSize, mScale, SpriteEffects.None, mZoomModify);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform2.Position, Color.White, 0, mSize, mScale, SpriteEffects.None, mZoomModify);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform3.Position, Color.White, 0, mSize, mScale, SpriteEffects.None, mZoomModify);
            mCamera.DrawSprite(mSpriteBatch, mIcePlatform, mMovingPlatform4.Position, Color.White, 0, mSize, mScale, SpriteEffects.None, mZoomModify);
        }

        private void DrawLadders(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera, float mZoomModify)
        {
            // The origin is half the texture size, so each ladder sprite is centred on its trigger
            // area's Position.
            Vector2 mHalfOfLadder = new Vector2(mLadder.Width, mLadder.Height) / 2;
            //ladders
            for (int i = 0; i < mLadders.Length; i++)
            {
                mCamera.DrawSprite(mSpriteBatch, mLadder, mLadders[i].Position, Color.White, 0, mHalfOfLadder, new Vector2(1f, 1f), SpriteEffects.None, mZoomModify);
            }
        }

        /// <summary>
        /// Centres the background texture on the level midpoint (half of mBoundary) at 2.5 scale
        /// with factor 1.2. It is used by DrawBackground and by the B pass, which the distort
        /// effect samples.
        /// </summary>
        private void DrawTrees(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            Vector2 mMidDimensions = mBoundary / 2;
            Vector2 mMidTexture = new Vector2(mBackgroundTexture.Width, mBackgroundTexture.Height) / 2;
            mCamera.DrawSprite(mSpriteBatch, mBackgroundTexture, mMidDimensions, Color.White, 0, mMidTexture, new Vector2(2.5f, 2.5f), SpriteEffects.None, 1.2f);
        }

    }
}
