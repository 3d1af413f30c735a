/*
 * Drives a porcupine enemy that patrols sideways between two X limits. The porcupine turns around
 * at random, and it always turns back inward when it passes a limit. Each update pushes it with a
 * horizontal force, but only while it stands on ground. Drawing mirrors the walk animation to
 * match its heading and fades it with mAlpha, and GetDeadTest reports it dead once that alpha
 * reaches zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;


namespace KittyRun
{
    class PorcupinePawn : Pawn
    {
        int[] mSparkleAnimation;
        float mMainAnimationCounter; // used to decouple animation from framerate

        bool mCollected;

        ParticleManager mParticleManager;

        /// <summary>
        /// Default patrol range in world X; SetLimit replaces both ends.
        /// </summary>
        float mLowerXLimit = 350;
        float mUpperXLimit = 1000;

        public void SetLimit(float l, float u)
        {
            mLowerXLimit = l;
            mUpperXLimit = u;
        }

        bool mDirection = true; //true = right, false = left
        public float mSpeed = 160;

        System.Random mRnd;
    
        public PorcupinePawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition)
        {
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("porcupine_walk");

            mBodyGeometry = new Circle(mPosition, 29, 1.0f);

            // A fixed seed makes every porcupine follow the same sequence of random turns.
            mRnd = new Random(574684);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            this.mParticleManager = mParticleManager;
            mMainAnimationCounter += 1f;

            mDampMultiplier = new Vector2(1, 1);

            Vector2 mNormalizedGravNormal = mGravity;
            mNormalizedGravNormal.Normalize();

            // Dot product of the averaged contact normal with unit gravity; above 0.49 means the
            // contact lies within about 60 degrees of the gravity direction and counts as ground.
            float mGroundNess = Vector2.Dot(mAverageCollisionNormal, mNormalizedGravNormal);

            bool mGrounded = mGroundNess > 0.49f;

            Vector2 mPos = mBodyGeometry.Position;

            // Next(0, 200) < 1 gives a 1-in-200 chance per update to reverse direction.
            if (mRnd.Next(0, 200) < 1)
            {
                mBodyGeometry.SetPosition(mPos);
                
				if (mDirection == true)
                {
                    mDirection = false;
                }
                else
                {
                    mDirection = true;
                }
            }

            // Both limit checks use the position read before this update, e.g. X 340 snaps to 350
            // and the porcupine heads right.
            if (mPos.X < mLowerXLimit)
            {
                mBodyGeometry.SetPosition(new Vector2(mLowerXLimit, mPos.Y));
                mDirection = true;
            }

            if (mPos.X > mUpperXLimit)
            {
                mBodyGeometry.SetPosition(new Vector2(mUpperXLimit, mPos.Y));
                mDirection = false;
            }

            // Friction is zeroed on every update, so only the walking force and damping shape its
            // motion.
            mStaticFriction = 0;
            mKeneticFriction = 0;

            // An airborne porcupine gets no walking force and keeps only its current motion.
            if (mGrounded)
            {
                if (mDirection == true)
                {
                    mForce += new Vector2(mSpeed, 0); // go right
                }
                else
                {
                    mForce -= new Vector2(mSpeed, 0); // go left
                }
            }

            // The walking force is added before the base update runs, so the base update receives
            // it.
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        public override bool GetDeadTest()
        {
            // The pawn counts as dead only once its alpha has faded to zero or below.
            if (mAlpha <= 0)
            {
                return true; // dead
            }

            return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
		{
            // Maps alpha onto a byte, e.g. an alpha of 0.5 gives 127.
            Color c = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * mAlpha));
            Animation mMainAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects seFlip = SpriteEffects.None;

            // Heading right draws the art unflipped and heading left mirrors it.
            if (mDirection == true)
            {
                seFlip = SpriteEffects.None;
            }
            else
            {
                seFlip = SpriteEffects.FlipHorizontally;
            }

            // The counter advances once per update, so the animation speed follows the update
            // rate.
            mMainAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, seFlip, mMainAnimationCounter, mBodyGeometry.Scale, 0f, c, mZoomModify, mCamera, mResources);
           
            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    } 
}
