/*
 * Defines a player dog: the constructor swaps in a 32-radius circle body, adds five dog animations
 * and looks up its sound IDs, and Draw renders the current animation, mirrored when facing left,
 * plus a spinning shield while that power-up is active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    class DogPawn : PlayerPawn
    {
        /// <summary>
        /// Create a new dog
        /// </summary>
        /// <param name="mPosition">The dogs position in the level</param>
        /// <param name="mResources">The resource library</param>
        public DogPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition, mResources)
        {
            // Replaces the body set by the base constructor; radius 32 at scale 1 gives an
            // effective Circle.Radius of 32.
            mBodyGeometry = new Circle(mPosition, 32f, 1f);

            AddAnimation("dog_run");
            AddAnimation("dog_idle");
            AddAnimation("dog_jump");
            AddAnimation("dog_climb");
            AddAnimation("dog_climb_idle");

            // GetSoundEffectID returns -1 for a name that was never added to the library.
            mSoundDieID = mResources.GetSoundEffectID("dog_die");
            mSoundItemID = mResources.GetSoundEffectID("dog_item");
        }

        /// <summary>
        /// Draw the dog
        /// </summary>
        /// <param name="mSpriteBatch">The spritebatch that will actually draw the characters</param>
        /// <param name="mZoomModify">The zoom resolution modifier</param>
        /// <param name="mCamera">The camera</param>
        /// <param name="mResources">The resource library</param>
        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            
            Animation mAppearanceAnimation = mResources.GetAnimation(mAnimationNames[mCurrentAnimationID]);

            SpriteEffects mEffect = SpriteEffects.None;
            if (mFaceRight == false)
                mEffect = SpriteEffects.FlipHorizontally;

            // The alpha is truncated to a whole byte first, so an alpha of 0.5 gives 127 rather
            // than 127.5.
            Single mOpacity = (Byte)(255f * mAlpha);

            // At body scale 1 the sprite is drawn at 1 × 0.375 × 0.81 ≈ 0.304 of its size.
            mAppearanceAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mEffect, mMainAnimationCounter, mBodyGeometry.Scale * 0.375f * .810f, 0, new Color((byte)255, (byte)255, (byte)255, (Byte)mOpacity), mZoomModify, mCamera, mResources);

            if (mPowerUp == "sheild")
            {
                Texture2D mSheild = mResources.GetTexture("shield_1");
                // A centered origin makes the shield rotate around the dog's position; at 12
                // degrees per mCounter step it turns once every 30 steps.
                Vector2 mSheildOrigin = new Vector2((Single)mSheild.Width, (Single)mSheild.Height) / 2f;
                mCamera.DrawSprite(mSpriteBatch, mSheild, mBodyGeometry.Position, Color.White,
                                MathHelper.ToRadians(mCounter * 12), mSheildOrigin,
                                new Vector2(.33f), SpriteEffects.None, mZoomModify);
            }
           
        }

    }
}
