/*
 * Keeps particle effects in a fixed pool of 2048 Particle objects, all created up front, so adding
 * a particle never allocates. AddParticle fills pool slots in round-robin order and records the
 * index of each newly live slot in an active list. Update advances every active particle and then
 * drops the indexes of those that died. Draw renders only the indexed particles, so each frame
 * calls Update before Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace KittyRun.Engine
{
    class ParticleManager
    {
        int mNextPoolIndex = 0;
        Particle[] mParticlePool = new Particle[2048];
        /// <summary>
        /// Holds pool indexes, not particles; an index is added only when its slot was dead, so no
        /// index appears twice.
        /// </summary>
        List<int> mActiveParticles = new List<int>(2048);

        public ParticleManager()
        {
            for (int i = 0; i < mParticlePool.Length; i++)
            {
                mParticlePool[i] = new Particle();
            }
        }       

        public void AddParticle(Vector2 mPosition, Vector2 mImpulse, bool mFixed, int[] mAnimationData)
        {
            // Takes the next slot whether or not it is still alive, so past 2048 live particles
            // the oldest is reused; a live slot is already in the active list.
            Particle p = mParticlePool[mNextPoolIndex];
            // Read before Set, because Set always makes the particle alive and the old state would
            // be lost.
            bool mWasAlive = p.mAlive;
            p.Set(mPosition, mImpulse, mAnimationData, mFixed);

            if (!mWasAlive)
                mActiveParticles.Add(mNextPoolIndex);

            // Wraps around the pool, e.g. after slot 2047 the next particle goes into slot 0.
            mNextPoolIndex = (mNextPoolIndex + 1) % mParticlePool.Length;
        }

        public void Update(GameTime mGameTime, Vector2 mGravity)
        {
            for (int i = 0; i < mActiveParticles.Count; i++)
            {
                int iPart = mActiveParticles[i];
                mParticlePool[iPart].Update(mGameTime, mGravity);
            }

            // Removal runs as a separate pass so that shifting the list never makes the first loop
            // skip a particle's update.
            for (int i = 0; i < mActiveParticles.Count; i++)
            {
                int iPart = mActiveParticles[i];

                if (mParticlePool[iPart].mAlive == false)
                {
                    mActiveParticles.RemoveAt(i);
                    // Stepping back re-checks index i, which now holds the entry that RemoveAt
                    // shifted down.
                    i--;
                }
            }
        }

        public void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            for (int i = 0; i < mActiveParticles.Count; i++)
            {
                int iPart = mActiveParticles[i];
                mParticlePool[iPart].Draw(mSpriteBatch, mCamera, mResources);
            }
        }

        class Particle
        {
            public Vector2 mPosition = Vector2.Zero;
            public Vector2 mLastPosition = Vector2.Zero;
            public Vector2 mForce = Vector2.Zero;
            /// <summary>
            /// Multiplies the implied velocity on every step, so motion slowly decays.
            /// </summary>
            public float mDamp = 0.997f;
            public float mLifeTime = 0;
            public bool mAlive = false;
            public bool mFixed = false;
            public int[] mAnimation;
            float mFrameCount;

            public Particle()
            {

            }

            public void Set(Vector2 mPosition, Vector2 mImpulse, int[] mAnimation, bool mFixed)
            {
                this.mFrameCount = 0;
                this.mLifeTime = 0;
                this.mAlive = true;
                this.mPosition = mPosition;
                this.mFixed = mFixed;
                this.mAnimation = mAnimation;
                // Verlet setup: the previous position sits one impulse behind, so the first step
                // moves by about the impulse times mDamp.
                this.mLastPosition = mPosition - mImpulse;
                this.mForce = Vector2.Zero;
            }

            public void Update(GameTime mGameTime, Vector2 mGravity)
            {
                if (mFixed == false)
                {
                    TimeSpan mElapsedTime = mGameTime.ElapsedGameTime;
                    float fDelta = (float)mElapsedTime.TotalSeconds;

                    Vector2 mOldPos = mPosition;

                    // Position Verlet: the new position is pos + damp*(pos - last) + gravity*dt²,
                    // with velocity implied by the last two positions.
                    mPosition += mDamp * mPosition - mDamp * mLastPosition + mGravity * (fDelta * fDelta);

                    mLastPosition = mOldPos;
                }

                // Counts Update calls, not seconds; a particle set at 0 is marked dead on its 62nd
                // update and is removed in that same manager update.
                if (mLifeTime > 60)
                {
                    mAlive = false;
                }

                // Advances 0.3 frames per update and wraps, e.g. with 4 frames 3.9 becomes 0.2;
                // mAnimation must be non-empty.
                mFrameCount = (mFrameCount + 0.3f) % mAnimation.Length;
                mLifeTime++;
            }

            public void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
            {
                int iFrameIndex = (int)mFrameCount;
                int iFrame = mAnimation[iFrameIndex];

                Texture2D mTex = mResources.GetTexture(iFrame);
                Vector2 mSize = new Vector2(mTex.Width, mTex.Height);
                // An origin of half the texture size centres the sprite on mPosition.
                mCamera.DrawSprite(mSpriteBatch, mTex, mPosition, Color.White, 0f, new Vector2(0.5f) * mSize, new Vector2(1f), SpriteEffects.None, 1f);
            }
        }
    }
}
