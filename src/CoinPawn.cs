/*
 * Implements a collectible coin that is marked fixed, ignores pawn collision and response, and
 * reacts only to hits of type "collect". GetHit plays a sound, throws sparkle particles, starts a
 * fade-out and turns collision off. UpdateLogic counts updates since that hit and, after more than
 * 2000, fades the coin back in and turns collision on again. Coins built with respawning set to
 * false instead report dead from GetDeadTest once their alpha reaches zero.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    class CoinPawn : Pawn
    {
        int[] mSparkleAnimation;

        float mMainAnimationCounter = 0.00f;

        bool mCollected;

        ParticleManager mParticleManager;

        int mSoundCoinID;

        bool mRespawn;

        int mTimer = 0;

        public CoinPawn(Vector2 mPosition, bool mRespawning, ResourceLibrary mResources)
            : base(mPosition)
        {
            // Change any colission properties
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("coin");
            mBodyGeometry = new Circle(mPosition, 16.0f, 1);
            mFixed = true;

            mRespawn = mRespawning;

            mSoundCoinID = mResources.GetSoundEffectID("get_coin");
            // The sparkle frame list is fetched once here, so GetHit can pass it to every particle
            // without another lookup.
            mSparkleAnimation = mResources.GetAnimation("sparkle").mFrameGraphics;
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            // Assign
            this.mParticleManager = mParticleManager;

            // Timers and things
            mMainAnimationCounter += 1.0f;

            // The count is in UpdateLogic calls, not seconds. mTimer keeps growing while the coin
            // is visible, but mCollected gates this test, so only the count since the reset in
            // GetHit matters.
            if (mTimer > 2000 && mCollected)
            {
                mCollisionDetection = true;
                mCollected = false;
                SetFade(0.0f, 1.0f, 0.125f);
            }

            mTimer++;

            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            // A coin whose mAlpha is below 1.0f, as during a fade-in, cannot be collected.
            if (!mCollected && mColliderType == "collect" && mAlpha == 1.0f)
            {
                mTimer = 0;
                SetFade(1.0f, 0.0f, 0.0625f);
                mCollected = true;
                mCollisionDetection = false;

                mResources.GetSoundEffect(mSoundCoinID).Play();

				for (int i = 0; i < 10; i++)
				{
					// Random.Next(0, 100) gives 0 to 99, so X spans -5.0 to 4.9 and Y, before the
					// -5 shift, spans about -1.67 to 1.63. For example, a roll of 80 gives an X
					// force of 3.0.
					float mForceX = (mRandom.Next(0, 100) - 50) / 10.0f;
					float mForceY = (mRandom.Next(0, 100) - 50) / 30.0f;
                    mParticleManager.AddParticle(mBodyGeometry.Position, new Vector2(mForceX, mForceY - 5.0f), false, mSparkleAnimation);
				}
            }

            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public override bool GetDeadTest()
        {
            // A respawning coin never reports dead here, whatever its alpha.
            if (!mRespawn && mAlpha <= 0.0f)
                return true;
            else
                return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            // An alpha of 1.0 gives byte 255 and 0.5 gives 127, so the fade shows directly in the
            // tint.
            Color mStandColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * mAlpha));
            Animation mStandAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects mAnimationEffect = SpriteEffects.None;

            // Draw
            mStandAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mAnimationEffect, mMainAnimationCounter, mBodyGeometry.Scale, 0, mStandColor, mZoomModify, mCamera, mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
