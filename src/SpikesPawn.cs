/*
 * Drives a spike hazard: a fixed 180 by 110 block that bobs up and down around its spawn point.
 * Each update recomputes the position from the stored origin and a sine phase. Drawing shows the
 * spikes animation at that position, and GetDeadTest always returns false, so the spikes are never
 * removed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    class SpikesPawn : Pawn 
    {
        float mMainAnimationCounter;
        Vector2 mOriginalPosition;
        /// <summary>
        /// Sine phase in radians, advanced by 0.02 per update.
        /// </summary>
        float h;
 
        public SpikesPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition)
        {
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("spikes");
            mOriginalPosition = mPosition;
            mBodyGeometry = new Block(mPosition, new Vector2(180, 110), 0.5f);
            mBodyType = 1;
            mFixed = true;
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        ParticleManager mParticleManager;

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            this.mParticleManager = mParticleManager;

            mMainAnimationCounter += 1f;

            // Halving the sine keeps the factor in [-0.5, 0.5].
            float fSine = (float)(Math.Sin(h) * 0.5f);

            // The position is rebuilt from the origin each time, so it never drifts; the offset
            // spans ±15 units.
            mBodyGeometry.Position = mOriginalPosition + new Vector2(0, fSine * 30);

            // A full bob takes 2π/0.02, about 314 updates.
            h += 0.02f;

            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        int[] mSparkleAnimation;
        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public override bool GetDeadTest()
        {
            return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
		{
            Color c = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * mAlpha));
            Animation mMainAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects seFlip = SpriteEffects.None;

            mMainAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, seFlip, mMainAnimationCounter, mBodyGeometry.Scale, 0f, c, mZoomModify, mCamera, mResources);
           
            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    } 
}
