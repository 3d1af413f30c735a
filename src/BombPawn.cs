/*
 * A timed bomb that explodes in a fan of fireballs and then fades away. Each update tick counts up
 * a life timer. Once the timer passes 240, the bomb plays an explosion sound and adds five
 * FireBallPawn objects to the pawn list supplied by the caller. It then resets the timer and
 * starts a fade. GetDeadTest reports the pawn dead once its alpha reaches zero, and Draw renders
 * its single animation tinted by that alpha.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;


namespace KittyRun
{
    class BombPawn : Pawn
    {

        /// <summary>
        /// Incremented once per UpdateLogic and passed to the animation as its frame time in Draw.
        /// </summary>
        float mMainAnimationCounter = 0.0f;

        bool mCollected = false;

        ParticleManager mParticleManager;

        int[] mSparkleAnimation;

        float mLowerXLimit = 350.0f;
        float mUpperXLimit = 1000.0f;

        /// <summary>
        /// Chooses the sprite flip in Draw: true draws unflipped, false mirrors horizontally. The
        /// local vectors of the same name in UpdateLogic shadow this field.
        /// </summary>
        bool mDirection = true;

        /// <summary>
        /// Counts UpdateLogic calls since creation or since the last explosion.
        /// </summary>
        float mLifeTimer = 0.0f;

        int mSoundExplodeID = 0;

        public BombPawn(Vector2 mPosition, ResourceLibrary mResources) : base(mPosition)
        {

            mPawnCollisionDetection = false;

            mCollisionResponse = false;

            AddAnimation("bomb_symbol");


            // The body geometry supplies both the position that fireballs spawn from and the
            // position and scale used when drawing.
            mBodyGeometry = new Circle(mPosition, 75.0f, 0.20f);

            // The sound ID is looked up once here so the explosion can be played by ID later.
            mSoundExplodeID = mResources.GetSoundEffectID("explosion");

           
        }

        public override void GetResources(ResourceLibrary mResources)
        {
           
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel,
            ParticleManager mParticleManager, ResourceLibrary mResources,
            List<Pawn>mLocalPawns)
        {
            this.mParticleManager = mParticleManager;
            mMainAnimationCounter++;

            // The damping multiplier is reset to (1, 1) on every tick before the base update runs.
            mDampMultiplier = new Vector2(1.0f, 1.0f);

            Vector2 mGravityNormal = mGravity;
            mGravityNormal.Normalize();

            float mDisplacement = Vector2.Dot(mAverageCollisionNormal, mGravityNormal);

            mLifeTimer++;

            // The timer is incremented before this test, so the explosion happens on the 241st
            // update. The timer is then zeroed, so if the pawn is still alive 241 ticks later it
            // explodes again.
            if (mLifeTimer > 240.0f)
            {
              mResources.GetSoundEffect(mSoundExplodeID).Play();  

              // Five launch directions, all with zero or negative Y: nearly horizontal left,
              // diagonal left, straight along negative Y, diagonal right, and nearly horizontal
              // right.
              Vector2 mDirection = new Vector2(-1.0f, -0.1f);
              Vector2 mDirection2 = new Vector2(-1.0f, -1.0f);
              Vector2 mDirection3 = new Vector2(0.0f, -1.0f);
              Vector2 mDirection4 = new Vector2(1.0f, -1.0f);
              Vector2 mDirection5 = new Vector2(1.0f, -0.1f);

              // Only the diagonals are normalized. (-1, -1) becomes about (-0.707, -0.707), giving
              // a velocity of about (-848.5, -848.5) at magnitude 1200. The two near-horizontal
              // vectors keep a length of about 1.005, so their speed comes out near 1206.
              mDirection2.Normalize();
              mDirection4.Normalize();


              float mMagnitude = 1200.0f;

              // Subtracting this offset spawns every fireball 15 units toward negative Y from the
              // bomb's center.
              Vector2 mOffset = new Vector2(0.0f, 15.0f);

              FireBallPawn mPawn1 = new FireBallPawn(mBodyGeometry.Position - mOffset, mDirection * mMagnitude, 0.75f, mResources);
              FireBallPawn mPawn2 = new FireBallPawn(mBodyGeometry.Position - mOffset, mDirection2 * mMagnitude, 0.75f, mResources);
              FireBallPawn mPawn3 = new FireBallPawn(mBodyGeometry.Position - mOffset, mDirection3 * mMagnitude, 0.75f, mResources);
              FireBallPawn mPawn4 = new FireBallPawn(mBodyGeometry.Position - mOffset, mDirection4 * mMagnitude, 0.75f, mResources);
              FireBallPawn mPawn5 = new FireBallPawn(mBodyGeometry.Position - mOffset, mDirection5 * mMagnitude, 0.75f, mResources);
              
              // The fireballs go into the list passed in by the caller, so the new pawns are owned
              // by whoever supplied mLocalPawns.
              mLocalPawns.Add(mPawn1);
              mLocalPawns.Add(mPawn2);
              mLocalPawns.Add(mPawn3);
              mLocalPawns.Add(mPawn4);
              mLocalPawns.Add(mPawn5);

                mLifeTimer = 0.0f;

                SetFade(1.0f, 0.0f, 0.1f);
            }

            // The explosion logic runs first, so the base update sees the fade that was just set.
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal,
            float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources,
                mParticleManager);
        }

        public override bool GetDeadTest()
        {
            // Alpha is lowered by the fade started at explosion time. Until that happens, the bomb
            // stays alive.
            if (mAlpha <= 0.0f)
                return true;
            return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera,
            ResourceLibrary mResources)
        {
            // Alpha is mapped to a byte for the tint. For example, an alpha of 0.5 gives 127.
            Color mColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255.0f * mAlpha));

            // Index 0 is "bomb_symbol", the only animation added in the constructor.
            Animation mAnimationPointer = mResources.GetAnimation(mAnimationNames[0]);

            SpriteEffects mEffect;

            if (mDirection == true)
                mEffect = SpriteEffects.None;
            else
                mEffect = SpriteEffects.FlipHorizontally;

            mAnimationPointer.Draw(mSpriteBatch, mBodyGeometry.Position, mEffect,
                mMainAnimationCounter, mBodyGeometry.Scale, 0.0f, mColor, mZoomModify, mCamera,
                mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }

    }
}
