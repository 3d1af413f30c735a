/*
 * Implements a thrown fireball that is pushed by the same force on every update, ignores pawn
 * collision and response, and dies by fading out. A level collision or a position below Y -100 in
 * UpdateLogic, or any hit in GetHit, puts it in state "hit" and starts a fade. GetDeadTest reports
 * it dead once that state holds and alpha reaches zero, and Draw rotates the sprite to match its
 * force.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    class FireBallPawn : Pawn
    {
        int[] mSparkleAnimation;

        float mMainAnimationCounter = 0.00f;

        bool mCollected;

        ParticleManager mParticleManager;

        int mLifeTimer = 0;

        // Force to throw the fireball with...
        Vector2 mFireBallForce;

        public FireBallPawn(Vector2 mPosition, Vector2 mFireBallForce, float mScale, ResourceLibrary mResources)
            : base(mPosition)
        {
            this.mFireBallForce = mFireBallForce;
            // Change any colission properties
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("fireball");

            // The Circle gets 30 and 0.88 of the requested scale, and Draw multiplies the body's
            // Scale by a further 0.7.
            mBodyGeometry = new Circle(mPosition, 30.0f, mScale * 0.88f);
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

            // Did I get hit?
            if (mCollisionTest || (mBodyGeometry.Position.Y < -100))
            {
                State = "hit";
                SetFade(1.0f, 0.0f, 0.06666667f);
            }

            // mForce is reset to the throw force before base.UpdateLogic on every update, so a
            // change made elsewhere lasts until the next update at most.
            mForce = mFireBallForce;

            mLifeTimer++;

            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            // Did I die?
            State = "hit";
            // Unlike the coin, this reacts to every collider type.
            SetFade(1.0f, 0.0f, 0.033333335f);
            mCollisionDetection = false;
            mPawnCollisionDetection = false;

            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public override bool GetDeadTest()
        {
            // A fireball whose alpha is zero stays alive unless its state is also "hit".
            if (mAlpha <= 0.0f && State == "hit")
                return true;
            else
                return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            Vector2 mInvForce = -mForce;
            mInvForce.Normalize();
            // Atan2 of the reversed, normalized force gives the sprite angle. A force of (10, 0)
            // becomes (-1, 0), which gives an angle of pi.
            float mAngle = (float)Math.Atan2(mInvForce.Y, mInvForce.X);

            Color mStandColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * mAlpha));
            Animation mStandAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects mAnimationEffect = SpriteEffects.None;

            // Draw
            mStandAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mAnimationEffect, mMainAnimationCounter, mBodyGeometry.Scale * 0.7f, mAngle, mStandColor, mZoomModify, mCamera, mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
