/*
 * A bat-animated flier that ignores both level geometry and other pawns. Each frame it pushes
 * toward its assigned target with a force of fixed size, and any hit sends it back to its spawn
 * point. It counts as dead only when it has faded out and is in state "hit". DrawFront flips the
 * sprite by the horizontal sign of the force.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using System.Xml.Serialization;

namespace KittyRun
{
    class GhostPawn : Pawn
    {
        int[] mSparkleAnimation;
        float mMainAnimationCounter;
        bool mCollected;
        ParticleManager mParticleManager;
        Vector2 mFireBallForce;
        Pawn mTarget;

        /// <summary>
        /// Saved at construction so GetHit can return the ghost to where it was spawned.
        /// </summary>
        Vector2 mOriginalPosition;

        
        /// <summary>
        /// Write-only. While it is null, UpdateLogic does not set mForce here.
        /// </summary>
        public Pawn Target
        {
            set { mTarget = value; }
        }

        public GhostPawn(Vector2 mPosition, ResourceLibrary mResources) : base (mPosition)
        {
            this.mGeometryCollisionDetection = false;
            this.mPawnCollisionDetection = false;
            this.mCollisionResponse = false;
            this.AddAnimation("bat");
            this.mOriginalPosition = mPosition;

            mBodyGeometry = new Circle(mPosition, 30.0f, 0.88f);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            this.mParticleManager = mParticleManager;
            this.mMainAnimationCounter += 1.0f;
            if (mTarget != null)
            {
                // The direction is normalised, so the force magnitude is 75 + 90 = 165 at any
                // distance; a target 10 units away and one 1000 units away pull equally hard.
                Vector2 mDirection = mTarget.mBodyGeometry.Position - this.mBodyGeometry.Position;
                mDirection.Normalize();
                this.mForce = mDirection * (75f + 90f);
            }

            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, String mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            // Every hit, of whatever collider type, moves the body back to its spawn point before
            // the base class handles the hit.
            this.mBodyGeometry.SetPosition(this.mOriginalPosition);
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public override bool GetDeadTest()
        {
            // Both conditions are needed: fading alone does not remove the ghost unless its state
            // is "hit".
            if (mAlpha <= 0 && State == "hit")
            {
                 return true;
            }
            return false;
        }

        public override void DrawFront(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            // Uses the negated force as the facing. For example, a force of (165,0) gives (-1,0),
            // so X < 0 and the sprite is flipped.
            Vector2 mDirection = -this.mForce;
            mDirection.Normalize();
            float mAngle = (float)Math.Atan2(mDirection.Y, mDirection.X);
            Color mDrawColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * mAlpha));
            Animation mAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects mSpriteEffects = SpriteEffects.None;

            if (mDirection.X < 0)
            {
                mSpriteEffects = SpriteEffects.FlipHorizontally;
            }

            // Drawn at 0.7 of the body scale, tinted by the current alpha.
            mAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mSpriteEffects, mMainAnimationCounter, mBodyGeometry.Scale * 0.7f, 0.0f, mDrawColor, mZoomModify, mCamera, mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
