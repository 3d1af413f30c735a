/*
 * A fixed circular button that other pawns neither collide with nor get pushed by; a hit of type
 * "push" presses it and plays the switch sound. Each UpdateLogic moves the current press flag into
 * mLastPressed and clears it, so the button only stays pressed while GetHit keeps reporting push
 * hits. Pressed reports just the rising edge of a press. Draw shrinks and dims the sprite while
 * pressed, and the pawn counts as dead once its alpha reaches zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;


namespace KittyRun
{
    class ButtonPawn : Pawn
    {
        int[] mSparkleAnimation;
        float mMainAnimationCounter;
        bool mCollected;
        ParticleManager mParticleManager;

        float mLifeTimer;

        bool mLastPressed;
        bool mPressed;

        /// <summary>
        /// Stays -1 until the constructor looks up the "hit_switch" sound ID.
        /// </summary>
        int mSoundSwitchID = -1;

        /// <summary>
        /// True only when the current frame has a push hit and the previous frame had none; a held
        /// press reads false from its second frame on.
        /// </summary>
        public bool Pressed
        {
            get
            {
                if (mPressed && !mLastPressed)
                {
                    return true;
                }
                return false;
            }
        }

        public ButtonPawn(Vector2 mPosition, ResourceLibrary mResources) : base (mPosition)
        {
            mPawnCollisionDetection = false;
            mCollisionResponse = false;
            AddAnimation("button");
            mBodyGeometry = new Circle(mPosition, 75.0f, 0.2f);
            mFixed = true;

            mSoundSwitchID = mResources.GetSoundEffectID("hit_switch");
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            this.mParticleManager = mParticleManager;
            this.mMainAnimationCounter+= 1.0f;

            // Order matters: the old flag is saved before clearing, so GetHit calls that arrive
            // before the next update can compare against the previous frame.
            mLastPressed = mPressed;
            mPressed = false;

            mDampMultiplier = new Vector2(1, 1);
            Vector2 mGravityNormal = mGravity;
            mGravityNormal.Normalize();
            float mClimbTest = Vector2.Dot(mAverageCollisionNormal, mGravityNormal);

            mLifeTimer++;
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, String mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            if (mColliderType == "push")
            {
                mPressed = true;
            }

            // The same edge test as Pressed, so the sound starts a press rather than repeating
            // while the button is held.
            if (mPressed && !mLastPressed)
            {
                mResources.GetSoundEffect(mSoundSwitchID).Play();
            }

            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public override bool GetDeadTest()
        {
            if (mAlpha <= 0)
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
            float mScale = 0.75f;
            byte mA = 255;
            // UpdateLogic has already cleared mPressed, so the press state of the last completed
            // frame is in mLastPressed. Pressed draws at scale 0.6 with alpha 128, and unpressed
            // draws at 0.75 with alpha 255.
            if (mLastPressed)
            {
                mA = 128;
                mScale = 0.6f;
            }
            mAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mSpriteEffects, mMainAnimationCounter, mBodyGeometry.Scale * mScale, 0.0f, new Color((byte)255, (byte)255, (byte)255, mA), mZoomModify, mCamera, mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
