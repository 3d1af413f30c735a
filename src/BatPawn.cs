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
    /// A bat that swoops along a fixed curve around its spawn point and is never removed.
    /// </summary>
    class BatPawn : Pawn
    {
        int[] mSparkleAnimation;
        


        float mMainAnimationCounter = 0f;
        

        ParticleManager mParticleManager;

        Vector2 mOriginalPosition;
        float mAngle;
        Vector2 mVelocity;
        Vector2 last_mVelocity;

        /// <summary>
        /// Initialize a new bat
        /// </summary>
        /// <param name="mPosition">The position of the bat</param>
        /// <param name="mResources">The ResourceLibrary</param>
        public BatPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition)
        {
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("bat");
            mOriginalPosition = mPosition;

            // Radius 30 at scale 0.8 gives a hit radius of 24.
            mBodyGeometry = new LevelGeometry.Circle(mPosition, 30f, .80f);
            // Fixed because UpdateLogic sets its position directly each update instead of through
            // physics.
            mFixed = true;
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
            mMainAnimationCounter++;
            // The previous offset is kept so Draw can tell which way the bat is moving.
            last_mVelocity = mVelocity;
            // The horizontal term runs at 0.05 of the angle rate, so it swings ±434 wide and
            // slowly while the vertical bobs ±24. At 2.2 degrees per update one vertical bob takes
            // about 164 updates and one horizontal sweep about 3273.
            mVelocity = new Vector2((float)(Math.Sin(MathHelper.ToRadians((mAngle + 180)*(.05f))) * 434f), (float)(Math.Cos(MathHelper.ToRadians(mAngle + 180)) * 24));
            // The offset is applied from the fixed spawn point, so the path never drifts.
            mBodyGeometry.Position = mVelocity + mOriginalPosition;
            mAngle += 2.2f;
            
            
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }
        /// <summary>
        /// React to a collision
        /// </summary>
        /// <param name="mColliderPawn">The pawn that we collided with</param>
        /// <param name="mColliderType">The collider value</param>
        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        } 

        /// <summary>
        /// Test to determine if the pawn should become removed. 
        /// An event only returns true once.
        /// </summary>
        /// <returns>If the Event should be removed.</returns>
        public override bool GetDeadTest()
        {
                // Bats stay in the level for good.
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
            Color mColor = new Color((byte)255, (byte)255, (byte)255, (Byte)(255f * mAlpha));
            Animation mAppearanceAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects mEffects = SpriteEffects.None; 
            // The sprite is flipped while moving right, since X is growing.
            if (mVelocity.X > last_mVelocity.X)
                mEffects = SpriteEffects.FlipHorizontally;

            mAppearanceAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mEffects, mMainAnimationCounter, mBodyGeometry.Scale, 0, mColor, mZoomModify, mCamera, mResources);


            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);

        }

    }
}
