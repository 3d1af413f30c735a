/*
 * Animation keeps an ordered list of frame texture names and turns them into texture IDs in
 * GetResources. It then picks one frame from a counter supplied by the caller, scaled by
 * mAnimationSpeed and wrapped by the frame count. Draw looks up the chosen texture and converts
 * the fractional origin to pixels, mirroring it when the sprite is flipped. It then hands the
 * sprite to the Camera. GetResources has to run after the last AddFrame and before GetAnimate,
 * Draw, or using the instance as a Copy source, because those read mFrameGraphics.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun.Engine
{
    class Animation
    {
        public List<string> mFrameNames;
        public int[] mFrameGraphics;

        /// <summary>
        /// Frames advanced per unit of the caller's counter. At 0.3 with four frames, counter 10
        /// gives 3.0, so frame 3 is shown.
        /// </summary>
        public float mAnimationSpeed = 0.3f;
        /// <summary>
        /// Pivot as a fraction of the texture size. Draw multiplies it by the texture's width and
        /// height.
        /// </summary>
        public Vector2 mOrigin = new Vector2();

        float mCounter = 0;

        int mCurrentFrame = 0;

        public Animation()
        {
            this.mFrameNames = new List<string>(100);
        }

        public Animation(float mAnimationSpeed, Vector2 mOrigin)
        {
            this.mAnimationSpeed = mAnimationSpeed;
            this.mOrigin = mOrigin;
            this.mFrameNames = new List<string>(100);
        }

        public void Reset()
        {
            mCounter = 0;
        }

        public void AddFrame(string mName)
        {
            mFrameNames.Add(mName);
        }

        public void GetResources(ResourceLibrary mResources)
        {
            mFrameGraphics = new int[mFrameNames.Count];

            for (int i = 0; i < mFrameNames.Count; i++)
            {
                mFrameGraphics[i] = mResources.GetTextureID(mFrameNames[i]);
            }
        }

        public void Update(GameTime mGameTime)
        {
        }

        public int GetAnimate(float mAnimCounter)
        {
            int mAnimLength = mFrameGraphics.Length;
            // Counter 7, speed 0.3, four frames: 2.1 % 4 = 2.1, which truncates to index 2.
            return mFrameGraphics[(int)((mAnimCounter * mAnimationSpeed) % mAnimLength)];
        }

        public void Copy(Animation mAnimation)
        {
            // Only the speed, origin and resolved IDs are copied, not mFrameNames.
            this.mOrigin = mAnimation.mOrigin;
            this.mAnimationSpeed = mAnimation.mAnimationSpeed;

            this.mFrameGraphics = new int[mAnimation.mFrameGraphics.Length];

            for(int i = 0; i < mAnimation.mFrameNames.Count; i++)
            {
                mFrameGraphics[i] = mAnimation.mFrameGraphics[i];
            }
        }

        public void Draw(SpriteBatch mSpriteBatch, Vector2 mPosition, SpriteEffects mEffects, float mFrameCounter, float mScale, float mRotation, Color mColor, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            int mAnimLength = mFrameGraphics.Length;
            mCurrentFrame = (int)((mFrameCounter * mAnimationSpeed) % mAnimLength);

            int mID = mFrameGraphics[mCurrentFrame];
            Texture2D mTexture = mResources.GetTexture(mID);

            Vector2 mCenter = mOrigin;

            // Mirrors the pivot, so an X origin of 0.3 becomes 0.7 and the same part of the image
            // stays at mPosition. Only the exact FlipHorizontally value matches here.
            if (mEffects == SpriteEffects.FlipHorizontally)
            {
                mCenter = new Vector2(1f - mOrigin.X, mOrigin.Y);
            }

            Vector2 mTextureCenter = new Vector2(mTexture.Width, mTexture.Height);

            // The fractional origin times the texture size gives a pixel origin. For example,
            // (0.5, 1) on a 64×32 texture becomes (32, 32).
            mCamera.DrawSprite(mSpriteBatch, mTexture, mPosition, mColor, mRotation, mCenter * mTextureCenter, new Vector2(mScale), mEffects, mZoomModify);
        }
    }
}
