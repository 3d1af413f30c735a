/*
 * A spiked ball that swings or bobs around its spawn point. Each logic update sets its body
 * position from the counter h, choosing the path by Mode and scaling its rate by Speed. Draw
 * renders the ball there and, in mode 0 only, a chain of links back to a pivot above the spawn
 * point. For a Mode other than 0 or 1, h does not advance and the position is never set by this
 * class.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun {

    class BallSpikesPawn : Pawn {
        float mMainAnimationCounter = 0.0f;
        ParticleManager mParticleManager;
        int[] mSparkleAnimation;
        Vector2 mOriginalPosition;
        float h = 0.0f;
        float mSpeedMultiplier = 1.0f;

        int mMode;

        public BallSpikesPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition) {

            // Pawn collision and collision response are switched off and the pawn is marked fixed,
            // so its position is set directly by UpdateLogic.
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("ball_spikes");

            // The spawn point is the fixed centre of the motion: each update adds a fresh offset
            // to it, so offsets never pile up.
            mOriginalPosition = mPosition;
            mBodyGeometry = new Circle(mPosition, 120.0f, 0.4f);
            mFixed = true;
        }

        public int Mode {
            set {
                mMode = value;
            }
        }

        public float Speed {
            set {
                mSpeedMultiplier = value;
            }
        }
        public override void GetResources(ResourceLibrary mResources) {
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, System.Collections.Generic.List<Pawn> mLocalPawns) {
            this.mParticleManager = mParticleManager;
            mMainAnimationCounter++;

            // Swing: x uses half the angle, so it makes one side-to-side pass while y makes a full
            // dip. At h*speed=0 the offset is (134, -34), at 180 it is (0, 34), and at 360 it is
            // (-134, -34).
            if (mMode == 0) {
                Vector2 mInnerVector = new Vector2(
                    (float)(Math.Sin(MathHelper.ToRadians((h * mSpeedMultiplier + 180) * 0.5f)) * 134.0),
                    (float)(Math.Cos(MathHelper.ToRadians((h * mSpeedMultiplier + 180))) * 34.0));
                mBodyGeometry.Position = mInnerVector + mOriginalPosition;

                // h always steps by 2.2 and Speed only scales the angle. Changing Speed mid-run
                // therefore jumps the phase. At speed 1 one pass takes 360/2.2 ≈ 164 updates.
                h += 2.2f;
            }
            else if (mMode == 1) {
                Vector2 mInnerVector = new Vector2(
                    0.0f,
                    (float)(Math.Cos(MathHelper.ToRadians((h * mSpeedMultiplier + 180))) * 234.0));
                mBodyGeometry.Position = mInnerVector + mOriginalPosition;

                h += 2.2f;
            }

            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager) {
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public override bool GetDeadTest() {

            return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources) {
            Color mNewColor = new Color(
                (byte)255,
                (byte)255,
                (byte)255,
                (byte)(255.0f * mAlpha));

            Animation mLevelAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects mSpriteEffects = SpriteEffects.None;

            Vector2 mStart = mBodyGeometry.Position;
            // The chain ends at a pivot 120 units above the spawn point in Y.
            Vector2 mEnd = mOriginalPosition;
            mEnd.Y -= 120.0f;

            Vector2 dist = mEnd - mStart;

            dist.Normalize();
            // r is the direction from the ball to the pivot; the links are turned by only 30% of
            // it.
            float r = (float)Math.Atan2(dist.Y, dist.X);

            if (mMode == 0) {
                // Nine links at t = 0, 1/9 … 8/9, so the first sits on the ball centre and none
                // reaches the pivot itself.
                for (int i = 0; i < 9; i++) {
                    float nx = MathHelper.Lerp(mStart.X, mEnd.X, i / 9.0f);
                    float ny = MathHelper.Lerp(mStart.Y, mEnd.Y, i / 9.0f);
                    Vector2 part = new Vector2(nx, ny);

                    mLevelAnimation.Draw(mSpriteBatch, part, mSpriteEffects,
                        mMainAnimationCounter, mBodyGeometry.Scale * 0.2f, r * 0.3f,
                        Color.Gray,
                        mZoomModify, mCamera, mResources);
                }
            }

            // The ball's alpha is 255*mAlpha; it is never rotated.
            mLevelAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mSpriteEffects,
                    mMainAnimationCounter,
                    mBodyGeometry.Scale, 0.0f, mNewColor, mZoomModify, mCamera, mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
