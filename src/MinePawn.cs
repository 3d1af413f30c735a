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
    /// A mine that arms after a short delay, explodes on its first contact and fades out on its own
    /// after a fixed lifetime.
    /// </summary>
    class MinePawn : Pawn
    {
        int[] mSparkleAnimation;

        float mLowerXLimit = 350f;
        float mUpperXLimit = 1000f;

        Boolean mDirection = true;

        float mMainAnimationCounter = 0f;
        Boolean mCollected = false;
        

        ParticleManager mParticleManager;

        float mLifeTimer;
        int mSoundExplodeID;

        /// <summary>
        /// Initialize a new mine
        /// </summary>
        /// <param name="mPosition">The position of the pawn</param>
        /// <param name="mResources">The ResourceLibrary</param>
        public MinePawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition)
        {
            // Collisions start off so a newly placed mine cannot go off at once; UpdateLogic turns
            // them on after 80 updates.
            mCollisionsEnabled = false;
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("mine_symbol");
            
            // Radius 75 at scale 0.2 gives an effective hit radius of 15.
            mBodyGeometry = new LevelGeometry.Circle(mPosition, 75f, .20f);
            // Looked up once here; if "explosion" is not registered this is -1 and GetHit will
            // throw.
            mSoundExplodeID = mResources.GetSoundEffectID("explosion");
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
            mDampMultiplier = new Vector2(1f, 1f);
            Vector2 mGravityNormal = mGravity;
            mGravityNormal.Normalize();
            Single mAngleDif = Vector2.Dot(mAverageCollisionNormal, mGravityNormal);

            // Armed after 80 updates; the animation only advances once armed.
            if (mLifeTimer > 80f)
            {
                mCollisionsEnabled = true;
                mMainAnimationCounter++;
            }

            // After 80 × 23 = 1840 updates the mine fades out, and GetDeadTest then removes it.
            if (mLifeTimer > 80f * 23f)
            {
                SetFade(1f, 0f, .1f);
            }

            mLifeTimer++;

            mStaticFriction = 1f;
            mKeneticFriction = 1f;
            
                          
            // Friction is set to 1 every update before the base logic runs, so the mine stays
            // where it lands.
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }
        /// <summary>
        /// React to a collision
        /// </summary>
        /// <param name="mColliderPawn">The pawn that we collided with</param>
        /// <param name="mColliderType">The collider value</param>
        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {

            mResources.GetSoundEffect(mSoundExplodeID).Play();
            // All collision is switched off first so the explosion plays once even if contact
            // continues.
            mCollisionsEnabled = false;
            mCollisionDetection = false;
            mPawnCollisionDetection = false;
            SetFade(1f,0f,0.1f);
            // Fixed in place while it fades out.
            mFixed = true;
            
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        /// <summary>
        /// Test to determine if the pawn should become removed. 
        /// An event only returns true once.
        /// </summary>
        /// <returns>If the Event should be removed.</returns>
        public override bool GetDeadTest()
        {
            // Removal waits until the fade from a hit or from old age reaches zero alpha.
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
            // Alpha is scaled from 0..1 into the 0..255 color channel, e.g. 0.5 gives 127.
            Color mColor = new Color((byte)255, (byte)255, (byte)255, (Byte)(255f * mAlpha));
            Animation mAppearanceAnimation = mResources.GetAnimation(mAnimationNames[0]);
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
