/*
 * Holds the shared state and per-frame behaviour of game objects: a body geometry moved by damped
 * Verlet integration, public collision fields, a named state with a count of updates since it last
 * changed, and an alpha that fades between two levels. UpdateLogic advances the fade and the state
 * counter, and UpdatePhysics clears the previous frame's collision results and, for pawns that are
 * not fixed, integrates one step. Animations are registered by name with AddAnimation and resolved
 * to IDs by GetResources.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun.Engine
{
    abstract class Pawn
    {
        //Status
        public bool mAlive;
        protected List<int> mAnimationIDs;
        protected List<string> mAnimationNames;
        protected int mCurrentAnimationID;
        protected float mAlpha;
        private bool mDeleteMe;
        private bool mDeleted;
        private string mState;
        private int mStateChangeTimer;

        //Fade
        private bool mFading;
        private float mFadeAlphaStart;
        private float mFadeAlphaEnd;
        private float mFadeTimer;
        private float mFadeSpeed;

        /// <summary>
        /// Once set to true this flag latches: later assignments of either value are ignored, and
        /// DeleteMe behaves the same way.
        /// </summary>
        public bool Deleted
        {
            get { return mDeleted; }
            set
            {
                if (mDeleted == false)
                {
                    mDeleted = value;
                }
            }
        }
        public bool DeleteMe
        {
            get { return mDeleteMe; }
            set
            {
                if (mDeleteMe == false)
                {
                    mDeleteMe = value;
                }
            }
        }
        /// <summary>
        /// Reads through mBodyGeometry, which the constructor does not assign, so a subclass must
        /// set the geometry before Position, UpdatePhysics or TestDraw are used.
        /// </summary>
        public Vector2 Position
        {
            get { return mBodyGeometry.Position; }
        }
        protected int StateChangeTimer
        {
            get { return mStateChangeTimer; }
        }
        /// <summary>
        /// Assignments are ignored once the pawn is dead or marked for deletion; an accepted one
        /// resets StateChangeTimer to 0 even when the value is unchanged, and UpdateLogic then
        /// counts it up by one per call.
        /// </summary>
        public string State
        {
            get { return mState; }
            set
            {
                if (mAlive == true && mDeleteMe == false && mDeleted == false)
                {
                    mStateChangeTimer = 0;
                    mState = value;
                }
            }
        }

        //Physics
        protected float mDamp;
        protected Vector2 mDampMultiplier;
        protected Vector2 mForce;

        //Constants
        protected Vector2 mGravity;

        //Collision

        public bool mCollisionDetection;
        public bool mPawnCollisionDetection;
        public bool mCollisionsEnabled;
        public bool mCollisionResponse;

        public int mBodyType;
        public Geometry mBodyGeometry;
        public float mTriggerDepth;
        public Vector2 mTriggerNormal;
        public bool mCollisionTest;
        public bool mPawnCollisionTest;
        public bool mWorldCollisionTest;
        public bool mFixed;
        public bool mGeometryCollisionDetection;
        public Vector2 mAverageCollisionNormal;
        public int mCollisionCount;
        public float mStaticFriction;
        public float mKeneticFriction;

        //Extra

        public string mTriggerType;

        //Random
        protected Random mRandom;

        public Pawn(Vector2 mPosition)
        {
            mDampMultiplier = new Vector2(1.0f, 1.0f);
            mAverageCollisionNormal = new Vector2(0.0f);
            mForce = new Vector2(0.0f);

            mGravity = new Vector2(0.0f, 700.0f);
            mDamp = 0.97f;

            mAlive = true;

            mAlpha = 1.0f;

            mAnimationIDs = new List<int>(30);
            mAnimationNames = new List<string>(30);

            mFadeAlphaStart = 1.0f;
            mFadeAlphaEnd = 1.0f;
            mFadeSpeed = 1.0f;

            mGeometryCollisionDetection = true;

            mCollisionDetection = true;
            mPawnCollisionDetection = true;
            mCollisionsEnabled = true;
            mCollisionResponse = true;

            mStaticFriction = 0.04f;
            mKeneticFriction = 0.05f;

            mTriggerType = "";

            mRandom = KittyRunGame.mRandom;

            mState = "";
        }

        /// <summary>
        /// Rebuilds mAnimationIDs in the same order as mAnimationNames so index i in both lists
        /// refers to one animation; clearing first stops a repeated call from appending duplicates.
        /// </summary>
        public virtual void GetResources(ResourceLibrary mResources)
        {
            mAnimationIDs.Clear();
            for (int i = 0; i < mAnimationNames.Count; ++i)
            {
                mAnimationIDs.Add(mResources.GetAnimationID(mAnimationNames[i]));
            }
        }

        public virtual void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            // The fade advances by mFadeSpeed per call, not per elapsed second. For SetFade(0, 1,
            // 0.25) successive calls give alpha 0, 0.25, 0.5, 0.75; then the timer reaches 1,
            // fading stops and alpha settles on the end value 1.
            if (mFadeTimer >= 1.0f)
            {
                mFading = false;
            }
            if (mFading)
            {
                mAlpha = MathHelper.Lerp(mFadeAlphaStart, mFadeAlphaEnd, mFadeTimer);
            }
            else
            {
                mAlpha = mFadeAlphaEnd;
            }
            mFadeTimer += mFadeSpeed;

            mStateChangeTimer++;
        }

        public void UpdatePhysics(GameTime mGameTime, Level mLevel)
        {
            // These per-frame results are cleared here even for fixed pawns, so values from the
            // previous frame do not carry over.
            mCollisionTest = false;
            mPawnCollisionTest = false;
            mWorldCollisionTest = false;

            mAverageCollisionNormal = new Vector2(0.0f);
            mCollisionCount = 0;

            mTriggerType = "";

            if (mFixed == false)
            {
                DoPhysics(mGameTime);
            }
        }

        void DoPhysics(GameTime mGameTime)
        {
            TimeSpan mTimeSpan = mGameTime.ElapsedGameTime;
            float mDT = (float)mTimeSpan.TotalSeconds;
            Vector2 mDamping = mDamp * mDampMultiplier;

            Vector2 mLastPosition = mBodyGeometry.Position;
            // The new position is the current one plus the per-axis damped displacement since the
            // last step plus force times dt squared; at 60 updates per second gravity alone adds
            // 700/3600, about 0.19 units, per step.
            mBodyGeometry.Position += mDamping * mBodyGeometry.Position - mDamping * mBodyGeometry.LastPosition + mForce * (mDT * mDT);
            mBodyGeometry.LastPosition = mLastPosition;

            // Force is reset to gravity after each step, so anything added to mForce acts for one
            // step only.
            mForce = mGravity;
        }

        #region Response

        public virtual bool GetDeadTest()
        {
            return false;
        }

        public virtual void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
        }

        #endregion

        #region Extra

        public Vector2 GetVelocity()
        {
            return mBodyGeometry.LastPosition - mBodyGeometry.Position;
        }

        public void AddAnimation(string mName)
        {
            mAnimationNames.Add(mName);
        }

        /// <summary>
        /// Ignored while a fade is running, so a second request cannot restart or redirect an
        /// unfinished fade; SetFade(float) has no such check.
        /// </summary>
        public void SetFade(float mAlphaStart, float mAlphaEnd, float mFadeSpeed)
        {
            if (mFading == false)
            {
                mFadeTimer = 0.0f;
                mFading = true;
                mFadeAlphaStart = mAlphaStart;
                mFadeAlphaEnd = mAlphaEnd;
                this.mFadeSpeed = mFadeSpeed;
            }
        }

        /// <summary>
        /// Sets a constant alpha: start and end are equal and a speed of 1 ends the fade after one
        /// UpdateLogic call, after which alpha stays at the given value.
        /// </summary>
        public void SetFade(float mAlpha)
        {
            mFadeTimer = 0.0f;
            mFading = true;
            mFadeAlphaStart = mAlpha;
            mFadeAlphaEnd = mAlpha; 
            mFadeSpeed = 1.0f;
        }

        #endregion

        public virtual void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
        }

        public virtual void DrawFront(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
        }

        public void TestDraw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mBodyGeometry.Draw(mSpriteBatch, mResources, mCamera);
        }
    }
}
