/*
 * Drives a player-controlled pet. Each update reads the controls and picks a state (walk, climb or
 * dead). It then turns buttons into forces, or into direct position steps on ladders, and sets
 * friction and the animation before handing off to the base pawn. Collisions arrive through
 * GetHit, which scores coins and goals, grants timed power-ups, pushes this pawn away from a
 * shielded player and sends hazards to Die. Die takes score and a life and adds time to the timer,
 * then Reset pins the pawn and fades it in the "dead" state until UpdateLogic returns it to its
 * spawn point. Subclasses supply the body, the five animations and their own die and item sounds.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun
{
    abstract class PlayerPawn : ControllablePawn
    {
        /// <summary>
        /// The pets in the order of the select screens and the HUD.
        /// </summary>
        public enum PawnType
        {
            Kitty = 0,
            Doggy = 1,
            Bunny = 2,
            Lizard = 3
        }

        /// <summary>
        /// Previous update's floor flag; the animation choice also checks it, so one airborne
        /// update right after leaving the floor still shows run or idle rather than jump.
        /// </summary>
        bool mLastOnFloor;
        bool mOnFloor;
        protected bool mFaceRight = true;
        /// <summary>
        /// When true, Die only clears the power-up: there is no score, life or timer loss and no
        /// respawn.
        /// </summary>
        bool mTestMode;
        /// <summary>
        /// Frame clock handed to the current animation's Draw; SetAnimation zeroes it on a change,
        /// and it advances by two per update while "speed" is held.
        /// </summary>
        protected float mMainAnimationCounter = 0;
        /// <summary>
        /// Updates counted since the last pickup; once it exceeds mPowerUpDuration the power-up is
        /// cleared, e.g. "speed" with 550 ends on the 551st counted update.
        /// </summary>
        int mPowerUpCounter;
        /// <summary>
        /// Spawn point taken in the constructor; the dead branch of UpdateLogic moves the body back
        /// here.
        /// </summary>
        Vector2 mResetPosition;
        /// <summary>
        /// Starts at -1 until set through Lives; Die lowers it by one per death with no lower
        /// bound.
        /// </summary>
        int mLives = -1;
        int mScore;
        int mProfileID = -1;
        /// <summary>
        /// Movement modes: -1 none, 0 walking physics, 1 climbing; the previous value lets climbing
        /// detect its first update.
        /// </summary>
        int mLastMovementMode;
        int mMovementMode;
        /// <summary>
        /// Switches the standing friction in UpdateLogic to the slippy values.
        /// </summary>
        bool mSlippyMode;
        protected int mSoundDieID;
        int[] mSparkleAnimation;
        int mSoundGetItemID;
        int mSoundDropExplosiveID;
        int mSoundGetShieldID;
        int mSoundHitSpikesID;
        int mSoundSwapID;
        int mSoundGoalID;
        int mSoundHitFireID;
        int mSoundShieldID;
        /// <summary>
        /// Current power-up name, empty for none; GetHit sets "speed", "mine", "bomb", "sheild" or
        /// "switch", and every check compares against these exact spellings.
        /// </summary>
        protected string mPowerUp = "";
        /// <summary>
        /// Length in updates of the current power-up, set per type when one is picked up.
        /// </summary>
        int mPowerUpDuration = 300;
        /// <summary>
        /// Force applied along the surface per update while Left or Right is held; "speed"
        /// multiplies it by 2.5, giving 900.
        /// </summary>
        float mRunForce = 360f;
        /// <summary>
        /// Default item sound id; subclass constructor bodies run after this class's constructor
        /// and overwrite it, as they do mSoundDieID.
        /// </summary>
        protected int mSoundItemID = 1;
        /// <summary>
        /// Milliseconds of play, accumulated only after a movement button has been pressed, plus
        /// 15000 for each death.
        /// </summary>
        float mTimer = 0;
        bool mTimerActive;
        /// <summary>
        /// Pawn that DrawFront points an arrow at; when null, no arrow is drawn.
        /// </summary>
        Pawn mTarget;
        /// <summary>
        /// Counts updates; Draw turns it into the shield overlay's rotation at 12 degrees per
        /// update.
        /// </summary>
        protected float mCounter;

        #region property
        public int Lives { get { return mLives; } set { mLives = value; } }
        public Pawn Target { set { mTarget = value; } }

        public bool SlippyMode
        {
            get { return mSlippyMode; }
            set
            {
                mSlippyMode = value;
            }
        }

        public int Profile
        {
            get { return mProfileID; }
            set { mProfileID = value; }
        }
        public int Score
        {
            get { return mScore; }
        }

        public string PowerUp
        {
            get { return mPowerUp; }
        }
        #endregion

        #region properties
        public float Timer
        {
            get { return mTimer; }
        }
        #endregion

        /// <summary>
        /// Starts in "walk", remembers the spawn point and loads the sparkle frames and the sounds
        /// shared by all pets.
        /// </summary>
        public PlayerPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition, mResources)
        {
            State = "walk";
            mTimer = 0;
            mResetPosition = mPosition;
            mSparkleAnimation = mResources.GetAnimation("sparkle").mFrameGraphics;
            mSoundGetItemID = mResources.GetSoundEffectID("get_item");
            mSoundDropExplosiveID = mResources.GetSoundEffectID("drop_explosive");
            mSoundGetShieldID = mResources.GetSoundEffectID("get_shield");
            mSoundHitSpikesID = mResources.GetSoundEffectID("hit_spikes");
            mSoundGoalID = mResources.GetSoundEffectID("get_goal");
            mSoundHitFireID = mResources.GetSoundEffectID("hit_fire");
            mSoundSwapID = mResources.GetSoundEffectID("get_swap");
            mSoundShieldID = mResources.GetSoundEffectID("hit_shield");
        }

        #region get resources
        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }
        #endregion

        /// <summary>
        /// Facing only changes the horizontal flip in Draw; the next Left or Right press in walk
        /// mode, or any climbing update, overwrites it.
        /// </summary>
        public void SetFaceLeft()
        {
            mFaceRight = false;
        }

        public void SetFaceRight()
        {
            mFaceRight = true;
        }

        #region update logic
        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            // One snapshot of the buttons per update; every check below reads this array.
            mButtonsState = mControlManager.GetState();

            // The timer stays frozen until the first movement press; that press is detected
            // further down, so timing starts on the following update.
            if (mTimerActive)
            {
                mTimer = mTimer + (float)mGameTime.ElapsedGameTime.TotalMilliseconds;
            }
            
            // Last minus current position, so a positive Y means the body moved toward negative Y
            // this step, e.g. Y going from 100 to 98 gives 2.
            Vector2 mChange = mBodyGeometry.LastPosition - mBodyGeometry.Position;

         

            // Power-up timeout; GetHit resets the counter to 0 at pickup.
            if (mPowerUp != "")
            {
                mPowerUpCounter++;
            }

            if (mPowerUpCounter > mPowerUpDuration)
            {
                mPowerUp = "";
            }

            if (mButtonsState[(int)Buttons.Up] == true || mButtonsState[(int)Buttons.Jump] == true || mButtonsState[(int)Buttons.Left] == true || mButtonsState[(int)Buttons.Right] == true || mButtonsState[(int)Buttons.Down] == true)
            {
                mTimerActive = true;
            }

            // goes through dampMultiplier. This gets reset to default after every cycle. Movement code then changes these values.
            mDampMultiplier = new Vector2(1.0f, 1.0f);

            // normalize by the gravity direction
            Vector2 mDown = mGravity;
            mDown.Normalize();

            // allow jumps if pawn is standing on floor
            float mFloorTest = Vector2.Dot(mAverageCollisionNormal, mDown);

            // The previous flag is saved before recomputing, for the animation choice below.
            mLastOnFloor = mOnFloor;
            mOnFloor = (mFloorTest > 0.49f);

            bool mMoving = false;

            // Surface tangent: the normal (x, y) becomes (y, -x), so a normal of (0, 1) gives a
            // right direction of (1, 0); with no contact the gravity direction is used instead.
            Vector2 mRight = -new Vector2(-mAverageCollisionNormal.Y, mAverageCollisionNormal.X);
            if (mCollisionTest == false)
            {
                mRight = -new Vector2(-mDown.Y, mDown.X);
            }

            // Attack also drops a held mine or bomb later in this method, so pressing it prints
            // the position at the same time.
            if (mButtonsState[(int)Buttons.Attack])
            {
                Console.WriteLine(mBodyGeometry.Position.X + "f, " + mBodyGeometry.Position.Y + "f");
            }

            // Climbing starts only inside a ladder trigger while Up is held and the body is not
            // rising by 0.1 or more. The floor or no trigger returns to walk. A kill trigger kills
            // only off the floor, because the floor branch is checked first. Inside a ladder
            // trigger off the floor no branch matches, so climbing continues until landing or
            // jumping.
            if (State != "dead")
            {
                if (mTriggerType == "ladder" && mButtonsState[(int)Buttons.Up] == true && mChange.Y < 0.1f)
                {
                    State = "climb";
                }
                else if (mOnFloor || mTriggerType == "")
                {
                    State = "walk";
                }
                else if (mTriggerType == "kill")
                {
                    Die(mResources, mParticleManager);
                }
            }
            else
            {
                // Respawn once the state-change timer passes 30: everything Reset set is undone
                // and the body moves back to the spawn point.
                if (StateChangeTimer > 30)
                {
                    State = "walk";
                    mPawnCollisionDetection = true;
                    mCollisionResponse = true;
                    mFixed = false;
                    SetFade(1.0f);
                    mBodyGeometry.SetPosition(mResetPosition);
                }
            }

            // Any state other than walk or climb, dead included, leaves the mode at -1, so no
            // movement forces, friction or animation changes are applied.
            mLastMovementMode = mMovementMode;
            mMovementMode = -1;
            if (mRight.X != float.NaN)
            {
                if (State == "walk")
                    mMovementMode = 0;

                if (State == "climb")
                    mMovementMode = 1;
            }
            else
            {
                mMovementMode = -1;
            }

            // ugly hack (to test camera)
            mForceZoomOut = false;
            if (mButtonsState[(int)Buttons.RightTrigger])
            {
                mForceZoomOut = true;
            }

            if (mMovementMode == 0)
            {
                // A local copy, so the speed boost never changes the stored base force.
                float mRunForce = this.mRunForce;
                if (mPowerUp == "speed")
                {
                    mRunForce = mRunForce * 2.5f;
                }

                // Left and Right held together cancel out, and Right sets the facing because it is
                // checked second.
                if (mButtonsState[(int)Buttons.Left] == true)
                {
                    mForce -= mRight * mRunForce;
                    mMoving = true;
                    mFaceRight = false;
                }
                if (mButtonsState[(int)Buttons.Right] == true)
                {
                    mForce += mRight * mRunForce;
                    mMoving = true;
                    mFaceRight = true;
                }

                // Jumping needs contact and the floor test. Copying the current Y into
                // LastPosition removes the vertical gap between the two positions. The force is
                // assigned, not added, so it replaces the run force set above.
                if (mButtonsState[(int)Buttons.Jump] == true && mCollisionTest == true && mOnFloor == true)
                {
                    Vector2 mPosition = mBodyGeometry.Position;
                    Vector2 mLastPosition = mBodyGeometry.LastPosition;
                    mBodyGeometry.LastPosition = new Vector2(mLastPosition.X, mPosition.Y);
                    mForce = -mDown * 30000;
                }

                // Friction is zero while running or airborne, so the run force meets no
                // resistance. Standing still uses 0.4/0 against another pawn, otherwise it depends
                // on slope: a floor test of 0.9 or more gives 1/1, 0.75 up to 0.9 gives 0.04/0.08,
                // and below 0.75 gives 0/0.
                if (mSlippyMode == false)
                {

                    // stop moving if slows down too much
                    if (mOnFloor == true && mMoving == true)
                    {
                        mStaticFriction = 0.0f;
                        mKeneticFriction = 0.0f;
                    }
                    else if (mOnFloor == true && mMoving == false)
                    {
                        if (mPawnCollisionTest)
                        {
                            mStaticFriction = 0.4f;
                            mKeneticFriction = 0.0f;
                        }
                        else
                        {
                            mStaticFriction = 1.0f;
                            mKeneticFriction = 1.0f;
                            if (mFloorTest < 0.9)
                            {
                                mStaticFriction = 0.04f;
                                mKeneticFriction = 0.08f;
                            }
                            if (mFloorTest < 0.75)
                            {
                                mStaticFriction = 0.0f;
                                mKeneticFriction = 0.0f;
                            }
                        }
                    }
                    else if (mOnFloor == false)
                    {
                        mStaticFriction = 0.0f;
                        mKeneticFriction = 0.0f;
                    }

                }
                else
                {
                    // Slippy friction: running is frictionless and standing uses 0.3/0.001; the
                    // airborne case sets nothing, so the last values carry over.
                    if (mOnFloor == true && mMoving == true)
                    {
                        mStaticFriction = 0.0f;
                        mKeneticFriction = 0.0f;
                    }
                    else if (mOnFloor == true && mMoving == false)
                    {
                        mStaticFriction = 0.3f;
                        mKeneticFriction = 0.001f;
                    }
                }

            }
            else if (mMovementMode == 1)
            {
                // need to identify if playing is being pushed by something upwards.
                bool mSolid = false;
                Vector2 mCollisionNormalDown = mGravity;
                mCollisionNormalDown.Normalize();

                // A trigger normal pointing along gravity with a depth under 20 marks contact that
                // blocks Up. On the first climbing update the body is pushed out by (20 - depth)
                // times the normal, e.g. depth 5 moves it by 15 times the normal.
                if (Vector2.Dot(mTriggerNormal, mCollisionNormalDown) > 0 && mTriggerDepth < 20)
                {
                    if(mLastMovementMode != 1)
                    {
                        mBodyGeometry.Position = mBodyGeometry.Position + mTriggerNormal * (20 - mTriggerDepth);
                    }
                    mSolid = true;
                }

                // Climbing moves the position directly, 2 units per held direction per update or 5
                // with "speed", instead of using forces.
                float mClimbForce = 2f;
                if (mPowerUp == "speed")
                {
                    mClimbForce = 5f;
                }

                // climbing code

                mFaceRight = true;

                if (mButtonsState[(int)Buttons.Left])
                {
                    mBodyGeometry.Position += new Vector2(-mClimbForce, 0);
                    mMoving = true;
                }
                if (mButtonsState[(int)Buttons.Right])
                {
                    mBodyGeometry.Position += new Vector2(mClimbForce, 0);
                    mMoving = true;
                }
                // Up climbs toward negative Y (up the screen) and Down toward positive Y.
                if (mButtonsState[(int)Buttons.Up] && !mSolid)
                {
                    mBodyGeometry.Position += new Vector2(0, -mClimbForce);
                    mMoving = true;
                }
                if (mButtonsState[(int)Buttons.Down])
                {
                    mBodyGeometry.Position += new Vector2(0, mClimbForce);
                    mMoving = true;
                }

                // Jumping off a ladder needs no floor: it switches to walk and uses the same
                // vertical reset and force as a floor jump.
                if (mButtonsState[(int)Buttons.Jump] == true)
                {
                    State = "walk";
                    Vector2 mPosition = mBodyGeometry.Position;
                    Vector2 mLastPosition = mBodyGeometry.LastPosition;
                    mBodyGeometry.LastPosition = new Vector2(mLastPosition.X, mPosition.Y);
                    mForce = -mDown * 30000;

                }

                // No friction or damping while climbing, and the gravity subtraction below holds
                // the pawn in place between steps.
                mStaticFriction = 0f;
                mKeneticFriction = 0f;

                mDampMultiplier = new Vector2(0.0f, 0.0f);

                // still counteracting gravity
                mForce -= mGravity;
            }

            // Animation indexes follow the order the subclasses register them: 0 run, 1 idle, 2
            // jump, 3 climb, 4 climb idle.
            if (mMovementMode == 0)
            {

                if (mOnFloor == true || mLastOnFloor == true)
                {
                    if (mButtonsState[(int)Buttons.Left] == true || mButtonsState[(int)Buttons.Right] == true)
                    {
                        SetAnimation(0);
                    }
                    else
                    {
                        SetAnimation(1);
                    }
                }
                else
                {
                    SetAnimation(2);
                }
            }
            else if (mMovementMode == 1)
            {
                if (mMoving == true)
                {
                    SetAnimation(3);
                }
                else
                {
                    SetAnimation(4);
                }
            }

            // Attack spends a held mine or bomb by adding one at the current position to
            // mLocalPawns; the power-up is then cleared, so holding Attack drops only one.
            if (mButtonsState[(int)Buttons.Attack])
            {
                if (mPowerUp == "mine")
                {
                    mResources.GetSoundEffect(mSoundDropExplosiveID).Play();
                    mPowerUp = "";
                    Pawn mPawn = new MinePawn(mBodyGeometry.Position, mResources);
                    mLocalPawns.Add(mPawn);
                }
                else if (mPowerUp == "bomb")
                {
                    mResources.GetSoundEffect(mSoundDropExplosiveID).Play();
                    mPowerUp = "";
                    Pawn mPawn = new BombPawn(mBodyGeometry.Position, mResources);
                    mLocalPawns.Add(mPawn);
                }
            }

            // With "speed" the animation clock advances twice per update, doubling the playback
            // rate.
            mMainAnimationCounter++;
            mCounter++;

            if (mPowerUp == "speed")
            {
                mMainAnimationCounter++;
            }

            // The base update runs last, so it sees the forces, friction and damping set here.
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        /// <summary>
        /// Moves the body directly rather than through a force.
        /// </summary>
        public void Bump(Vector2 v)
        {
            mBodyGeometry.Position += v;
        }
        #endregion

        #region get hit
        /// <summary>
        /// Reacts according to the collider's type name; the base GetHit runs after every branch.
        /// </summary>
        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            if (mColliderType == "KittyPawn" || mColliderType == "DogPawn" || mColliderType == "BunnyPawn" || mColliderType == "LizardPawn")
            {
                PlayerPawn mOther = (PlayerPawn)mColliderPawn;

                // A player contact counts only when the hit normal is more than 60 degrees away
                // from straight up, and it pushes only an unshielded pawn that touches a shielded
                // one.
                float mDot = Vector2.Dot(mHitNormal, new Vector2(0, -1));
                Vector2 mBump = mOther.mBodyGeometry.Position - mBodyGeometry.Position;
                mBump.Normalize();
                if (mDot < 0.5f)
                {
                    if (mOther.mPowerUp == "sheild" && mPowerUp != "sheild")
                      {
                        mResources.GetSoundEffect(mSoundShieldID).Play();
                        Vector2 mDirection;
                        float mTest = Vector2.Dot(mBump, new Vector2(0, -1));
                        if (mTest > 0)
                        {
                            if (mHitNormal.X > 0)
                            {
                                mDirection = new Vector2(-1000, 350);
                            }
                            else
                            {
                                mDirection = new Vector2(1000, 350);
                            }
                        }
                        else
                        {
                            if (mHitNormal.X < 0)
                            {
                                mDirection = new Vector2(-1000, 350);
                            }
                            else
                            {
                                mDirection = new Vector2(1000, 350);
                            }
                        }
                        // The push is 15 units against the normalised (±1000, 350), about 14.2
                        // sideways and 5.0 toward negative Y; e.g. with the other pawn above and a
                        // hit normal X above 0, this pawn moves about 14.2 toward positive X.
                        mDirection.Normalize();
                        Bump(-mDirection * 15);
                    }
                }
            }
            else if (mColliderType == "CoinPawn")
            {
                 // Coins give 12 points and goals 600; both are told "collect".
                 mScore += 12;
                 mColliderPawn.GetHit(this, "collect", new Vector2(), 0, mResources, mParticleManager);
            }
            else if (mColliderType == "BatPawn")
            {
                Die(mResources, mParticleManager);
            }
            else if (mColliderType == "GhostPawn")
            {
                // The ghost is notified before the death; as with bats and spikes, a shield gives
                // no protection here.
                mColliderPawn.GetHit(this, "", new Vector2(), 0, mResources, mParticleManager);
                Die(mResources, mParticleManager);
            }
            else if (mColliderType == "SpikesPawn" || mColliderType == "Trap0Pawn")
            {
                mResources.GetSoundEffect(mSoundHitSpikesID).Play();
                Die(mResources, mParticleManager);
            }
            else if (mColliderType == "BallSpikesPawn")
            {
                mResources.GetSoundEffect(mSoundHitSpikesID).Play();
                Die(mResources, mParticleManager);
            }
            else if (mColliderType == "PorcupinePawn")
            {
                mResources.GetSoundEffect(mSoundHitSpikesID).Play();
                Die(mResources, mParticleManager);
            }
            else if (mColliderType == "FireBallPawn")
            {
                // The fireball is always notified; a shield absorbs the hit and is used up with 40
                // sparks, otherwise the pawn dies.
                mColliderPawn.GetHit(this, "", new Vector2(), 0, mResources, mParticleManager);
                if (mPowerUp != "sheild")
                {
                    mResources.GetSoundEffect(mSoundHitFireID).Play();
                    Die(mResources, mParticleManager);
                }
                else
                {
                    Sparks(mParticleManager, 40);
                    mPowerUp = "";
                    mResources.GetSoundEffect(mSoundShieldID).Play();
                    mResources.GetSoundEffect(mSoundHitFireID).Play();
                }
            }
            else if (mColliderType == "MinePawn")
            {
                // Handled like the fireball, but without the fire sound.
                mColliderPawn.GetHit(this, "", new Vector2(), 0, mResources, mParticleManager);
                if (mPowerUp != "sheild")
                {
                    Die(mResources, mParticleManager);
                }
                else
                {
                    mPowerUp = "";
                    Sparks(mParticleManager, 40);
                    mResources.GetSoundEffect(mSoundShieldID).Play();
                }
            }
            else if (mColliderType == "GoalPawn")
            {
                mResources.GetSoundEffect(mSoundGoalID).Play();
                mScore += 600;
               
                mColliderPawn.GetHit(this, "collect", new Vector2(), 0, mResources, mParticleManager);


            }
            else if (mColliderType == "ButtonPawn")
            {
                mColliderPawn.GetHit(this, "push", new Vector2(), 0, mResources, mParticleManager);
            }
            else if (mColliderType == "PowerUpPawn")
            {
                // A pickup only counts while no power-up is held. n in 0–99 gives an 8 percent
                // swap when there is more than one player. Otherwise p in 0–3 picks speed, mine,
                // bomb or shield at 25 percent each, each with its own duration in updates.
                if (mPowerUp == "")
                {
                    mResources.GetSoundEffect(mSoundItemID).Play();
                    mResources.GetSoundEffect(mSoundGetItemID).Play();

                    int n = mRandom.Next(0, 100);
                    if (n < 8 && GameLogic.Players.Count > 1)
                    {
                        mResources.GetSoundEffect(mSoundSwapID).Play();
                        mPowerUpDuration = 50;
                        mPowerUp = "switch";
                        GameLogic.SwitchPlayers();
                    }
                    else
                    {
                        int p = mRandom.Next(0, 4);

                        if (p == 0)
                        {
                            mPowerUpDuration = 550;
                            mPowerUp = "speed";
                        }
                        else if (p == 1)
                        {
                            mPowerUpDuration = 2500;
                            mPowerUp = "mine";
                        }
                        else if (p == 2)
                        {
                            mPowerUpDuration = 2500;
                            mPowerUp = "bomb";
                        }
                        else
                        {
                            mPowerUpDuration = 1200;
                            mPowerUp = "sheild";
                        }
                        Console.WriteLine(mPowerUp + " " + p);
                    }

                    // The pickup is told the granted name, which PowerUpPawn's Draw uses to choose
                    // the burst symbol; resetting the counter starts the timeout.
                    mColliderPawn.GetHit(this, mPowerUp, new Vector2(), 0, mResources, mParticleManager);
                    mPowerUpCounter = 0;
                }
            }
             base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        #endregion

        /// <summary>
        /// The power-up is lost on every call, even when already dead or in test mode, but the rest
        /// runs once per life. Score drops by 50 but not below 0, e.g. 30 becomes 0, and 15000 ms
        /// are added to the timer.
        /// </summary>
        private void Die(ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            mPowerUp = "";

            if (State != "dead" && !mTestMode)
            {
                mControlManager.ShakePad(1.0f, 1.0f, 1.0f);
                mResources.GetSoundEffect(mSoundDieID).Play();
                mScore -= 50;
                if (mScore < 0)
                {
                    mScore = 0;
                }
                mTimer += 15000;
                mLives--;

                Sparks(mParticleManager, 20);

                Reset();
            }
        }

        /// <summary>
        /// Each particle starts at the body with velocity X from -5.0 to 4.9 and Y from about -6.67
        /// to -3.37, so the sparks burst toward negative Y.
        /// </summary>
        private void Sparks(ParticleManager mParticleManager, int mCount)
        {
            for (int i = 0; i < mCount; i++)
            {
                float mX = (mRandom.Next(0, 100) - 50) / 10.0f;
                float mY = (mRandom.Next(0, 100) - 50) / 30.0f;
                mParticleManager.AddParticle(mBodyGeometry.Position, new Vector2(mX, mY - 5), false, mSparkleAnimation);
            }
        }

        /// <summary>
        /// Public entry into the dead state: it turns off pawn collision and response, pins the
        /// pawn and starts a fade, all of which UpdateLogic undoes once the state-change timer
        /// passes 30.
        /// </summary>
        public void Reset()
        {
            State = "dead";
            mPawnCollisionDetection = false;
            mCollisionResponse = false;
            mFixed = true;
            SetFade(1f, 0, 8.3333336E-05f * 2000);
        }

        #region animations

        /// <summary>
        /// Because the clock restarts only on a change, UpdateLogic can call this every update
        /// without restarting the animation.
        /// </summary>
        public void SetAnimation(int mID)
        {
            if (mCurrentAnimationID != mID)
            {
                mCurrentAnimationID = mID;
                mMainAnimationCounter = 0;
            }
        }
        #endregion

        #region draw
        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            // The animation name is looked up by the index SetAnimation last chose.
            Animation mAnim = mResources.GetAnimation(mAnimationNames[mCurrentAnimationID]);
            SpriteEffects mSpriteEffects = SpriteEffects.None;
            if (mFaceRight == false)
            {
                mSpriteEffects = SpriteEffects.FlipHorizontally;
            }
            // Alpha from 0 to 1 becomes a byte, e.g. 0.5 gives 127.
            byte mA = (byte)(255 * mAlpha);
            mAnim.Draw(mSpriteBatch, mBodyGeometry.Position, mSpriteEffects, mMainAnimationCounter, 0.375f * mBodyGeometry.Scale, 0, new Color((byte)255, (byte)255, (byte)255, mA), mZoomModify, mCamera, mResources);

            if (mPowerUp == "sheild")
            {
                Texture2D mTexture = mResources.GetTexture("shield_1");
                // The shield overlay is centred on the body, drawn at 0.33 scale and spun by
                // mCounter.
                Vector2 mOrigin = new Vector2(mTexture.Width, mTexture.Height) / 2;
                mCamera.DrawSprite(mSpriteBatch, mTexture, mBodyGeometry.Position, Color.White, MathHelper.ToRadians(mCounter * 12), mOrigin, new Vector2(0.33f), SpriteEffects.None, mZoomModify);
            }

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
        #endregion

        /// <summary>
        /// Set each update from RightTrigger and exposed read-only through ForceZoomOut.
        /// </summary>
        bool mForceZoomOut = false;
        public bool ForceZoomOut
        {
            get { return mForceZoomOut; }
        }

        public override void DrawFront(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            // The arrow appears only for a target that is not deleted and is more than 120 units
            // away. It sits 100 units from the pawn toward the target, rotated to face it, e.g. a
            // target 300 units to the right puts it at +100 X with angle 0. It is drawn with zoom
            // factor 1.0 rather than mZoomModify.
            if (mTarget != null)
            {
                if (!mTarget.Deleted)
                {
                    Vector2 mPointerVector = mTarget.mBodyGeometry.Position - mBodyGeometry.Position;
                    if (mPointerVector.Length() > 120)
                    {
                        mPointerVector.Normalize();
                        mPointerVector *= 100;
                        float mAngle = (float)Math.Atan2(mPointerVector.Y, mPointerVector.X);
                        Vector2 mPosition = mBodyGeometry.Position + mPointerVector;

                        Texture2D mTexture = mResources.GetTexture("hud_arrow");
                        Vector2 mOrigin = new Vector2(mTexture.Width, mTexture.Height) / 2;
                        mCamera.DrawSprite(mSpriteBatch, mTexture, mPosition, Color.White, mAngle, mOrigin, new Vector2(0.33f), SpriteEffects.None, 1.0f);
                    }
                }
            }

            base.DrawFront(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
