/*
 * A fixed treasure-map goal that the "collect" hit type can collect once. Collection starts a
 * fade-out, turns collision off, and throws ten sparkle particles. GetCollected reports completion
 * only after the fade has reached zero alpha and more than 150 updates have passed since
 * collection. The goal never counts as dead, so Reset can bring it back to full opacity with
 * collision re-enabled.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;


namespace KittyRun
{
    class GoalPawn : Pawn
    {
        int[] mSparkleAnimation;
        float mMainAnimationCounter;
        bool mCollected;
        ParticleManager mParticleManager;
        int mCollectedTimer;

        public GoalPawn(Vector2 mPosition, ResourceLibrary mResources) : base (mPosition)
        {
            mPawnCollisionDetection = false;
            mCollisionResponse = false;
            this.AddAnimation("treasuremap");
            mBodyGeometry = new Circle(mPosition, 150.0f, 0.8f);
            mFixed = true;
            // Caches the sparkle frame list once, so each collection can spawn particles without a
            // lookup.
            this.mSparkleAnimation = mResources.GetAnimation("sparkle").mFrameGraphics;
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            this.mParticleManager = mParticleManager;
            this.mMainAnimationCounter+= 1.0f;
            // Counts every update; a collection sets it to 0, so the count measures frames since
            // collection.
            mCollectedTimer++;

            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, String mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            // mCollected blocks repeated collect hits from restarting the fade or spawning more
            // sparkles, until Reset clears it.
            if (!mCollected && mColliderType == "collect")
            {
                mCollectedTimer = 0;
                SetFade(1.0f, 0.0f, 0.0625f);
                mCollected = true;
                mCollisionDetection = false;
                for (int i = 0; i < 10; i++)
                {
                    // Random.Next(0, 100) gives 0 to 99, so a ranges from -5.0 to 4.9. b ranges
                    // from about -1.67 to 1.63, which makes the particle's Y velocity about -6.67
                    // to -3.37.
                    float a = (mRandom.Next(0, 100) - 50.0f) / 10.0f;
                    float b = (mRandom.Next(0, 100) - 50.0f) / 30.0f;
                    mParticleManager.AddParticle(mBodyGeometry.Position, new Vector2(a, b-5), false, mSparkleAnimation);
                }
            }
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public void Reset()
        {
            // Undoes a collection: full opacity, collision on, and collectable again.
            SetFade(1.00f);
            mCollisionDetection = true;
            mCollected = false;
        }

        public override bool GetDeadTest()
        {
            return false;
        }

        public bool GetCollected()
        {
            // For example, if the fade reaches zero before 150 frames, the goal still reports not
            // collected until the counter passes 150.
            if (mAlpha <= 0 && mCollectedTimer > 150)
            {
                return true;
            }
            return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            Color mDrawColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * mAlpha));
            Animation mAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects mSpriteEffects = SpriteEffects.None;
            mAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mSpriteEffects, mMainAnimationCounter, mBodyGeometry.Scale, 0.0f, mDrawColor, mZoomModify, mCamera, mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
