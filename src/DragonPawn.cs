using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using LevelGeometry = KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    /// <summary>
    /// A fixed dragon that at random times plays an attack and shoots one fireball to the left.
    /// </summary>
    class DragonPawn : Pawn
    {
        int[] mSparkleAnimation;
        public int Frequency
        {
            set { mFrequency = value; }
        }

        float mLowerXLimit = 350f;
        float mUpperXLimit = 1000f;

        Boolean mDirection = true;
        /// <summary>
        /// Each idle update has a 1 in mFrequency chance to attack; at 320 that is on average one
        /// attack per 320 idle updates.
        /// </summary>
        int mFrequency = 320; // lower is more frequent

        float mMainAnimationCounter = 0f;
        Boolean mCollected = false;

        ParticleManager mParticleManager;

        Boolean mFired;
        Random mRnd;

        /// <summary>
        /// Initialize a new dragon
        /// </summary>
        /// <param name="mPosition">The position of the dragon</param>
        /// <param name="mSeed">The level's seed</param>
        /// <param name="mResources">The ResourceLibrary</param>
        public DragonPawn(Vector2 mPosition, int mSeed, ResourceLibrary mResources)
            : base(mPosition)
        {
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("dragon_idle");
            AddAnimation("dragon_attack");
            
            // Radius 0 so the dragon's own body never overlaps anything.
            mBodyGeometry = new LevelGeometry.Circle(mPosition, 0, .6f);
            mFixed = true;

            // Seeded from the level so attack timing repeats the same way each time the level is
            // played.
            mRnd = new Random(mSeed);
        }

        /// <summary>
        /// Get resources for this Character
        /// </summary>
        /// <param name="mResources">The resource library</param>
        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        /// <summary>
        /// Update the internal logic for the Pawn
        /// </summary>
        /// <param name="mGameTime">The timing mechanism</param>
        /// <param name="mLevel">The level we're currently on</param>
        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {

            this.mParticleManager = mParticleManager;
            mMainAnimationCounter++;

            // Next(0, n) < 1 is true only when it returns 0. A frequency of 0 or less throws.
            if (State != "attack" && mRnd.Next(0, mFrequency) < 1)
            {
                // The reset allows one shot per attack.
                mFired = false;
                mMainAnimationCounter = 0;
                State = "attack";
            }

            // The fireball leaves 50 updates into the attack, from an offset near the mouth,
            // moving left at 300, and fades in.
            if (State == "attack" && StateChangeTimer > 50 && mFired == false)
            {
                mFired = true;
                Pawn mFire = new FireBallPawn(mBodyGeometry.Position + new Vector2(-85, 35), new Vector2(-300,0),1f, mResources);
                mFire.SetFade(0, 1f, .1f);
                mLocalPawns.Add(mFire);
            }

            // After 200 updates the dragon returns to idle and the attack chance resumes.
            if (State == "attack" && StateChangeTimer > 200)
            {
                mMainAnimationCounter = 0;
                State = "idle";
            }

            


            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }
        /// <summary>
        /// React to a collision
        /// </summary>
        /// <param name="mColliderPawn">The pawn that we collided with</param>
        /// <param name="mColliderType">The collider value</param>
        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        } 

        /// <summary>
        /// Test to determine if the pawn should become removed. 
        /// An event only returns true once.
        /// </summary>
        /// <returns>If the Event should be removed.</returns>
        public override bool GetDeadTest()
        {
            if (mAlpha <= 0f)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Draw the pawn
        /// </summary>
        /// <param name="mSpriteBatch">The spritebatch that draws the level</param>
        /// <param name="mZoomModify">The zoom resolution modifier</param>
        /// <param name="mCamera">The camera</param>
        /// <param name="mResources">The resource library</param>
        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            Color mColor = new Color((byte)255, (byte)255, (byte)255, (Byte)(255f * mAlpha));
            // Index 0 is dragon_idle and 1 is dragon_attack, matching the AddAnimation order in
            // the constructor; other states draw idle.
            int mCurrentAnimationID = 0;
            if (State == "idle")
                mCurrentAnimationID = 0;
            else if (State == "attack")
                mCurrentAnimationID = 1;

            Animation mAppearanceAnimation = mResources.GetAnimation(mAnimationNames[mCurrentAnimationID]);
            SpriteEffects mEffect;

            if (mDirection == true)
                mEffect = SpriteEffects.None;
            else
                mEffect = SpriteEffects.FlipHorizontally;

            mAppearanceAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mEffect, mMainAnimationCounter, mBodyGeometry.Scale, 0, mColor, mZoomModify, mCamera, mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);

        }

    }
}
