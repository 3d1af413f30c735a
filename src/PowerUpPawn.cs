/*
 * A fixed pickup whose hit test is on only while it is "available" and fully opaque. GetHit marks
 * it "collected", fades it toward 0.2, sprays sparkles, starts the symbol movie and records the
 * power-up name the collector passes in. After more than 600 on the state-change timer,
 * UpdateLogic fades it back in and offers it again. Draw renders the base animation and, while the
 * movie plays, a rotating ring of eight copies of the granted power-up's symbol moving outward.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun
{
    class PowerUpPawn : Pawn
    {
        int[] mSparkleAnimation;
        float mMainAnimationCounter = 0;
        ParticleManager mParticleManager;
        int[] mSpeedUpAnimation;
        int[] mSlowDownAnimation;
        /// <summary>
        /// Drives the collection burst; its scalar channels feed the symbol ring in Draw.
        /// </summary>
        AnimateSymbolMovie mSymbolAnimator = new AnimateSymbolMovie();
        /// <summary>
        /// Counts Draw calls since collection; it serves both as the symbol frame clock and as the
        /// ring radius.
        /// </summary>
        float mSymbolAnimationCounter;
        float mSymbolRotation;

        /// <summary>
        /// Power-up name passed by the collector, which chooses the burst symbol.
        /// </summary>
        string mColliderType;

        /// <summary>
        /// A 120-frame movie; Draw reads channel 0 as an extra radial offset and channel 1 as the
        /// symbols' alpha and scale.
        /// </summary>
        class AnimateSymbolMovie : Movie
        {
            public AnimateSymbolMovie()
                : base(120)
            {
                AddScalar(0f, -100, 0, 120, 1f * 2, 0);
                AddScalar(0.2f, 0.6f, 0, 60, 1f * 2, 1);
                AddScalar(0.6f, 0.2f, 60, 120, 1f * 2, 1);
                AddScalar(0.2f, 1.0f, 0, 60, 1f * 2, 2);
                AddScalar(1f, 0.2f, 60, 120, 1f * 2, 2);
            }
        }

        public PowerUpPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition)
        {
            // Other pawns pass through it; only collision detection is toggled, in UpdateLogic.
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("powerup_symbol");

            mBodyGeometry = new Circle(mPosition, 120, 0.33f);
            mFixed = true;
            State = "available";
            mSparkleAnimation = mResources.GetAnimation("sparkle").mFrameGraphics;
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mSpeedUpAnimation = mResources.GetAnimation("slow_down_symbol").mFrameGraphics;
            mSlowDownAnimation = mResources.GetAnimation("speed_up_symbol").mFrameGraphics;
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            this.mParticleManager = mParticleManager;
            mMainAnimationCounter++;

            // One degree per update turns the whole symbol ring.
            mSymbolRotation += MathHelper.ToRadians(1f);


            // Once the state-change timer passes 600, the pickup fades back in and is offered
            // again.
            if (State == "collected" && StateChangeTimer > 600)
            {
                SetFade(0.2f, 1f, 0.0625f);
                State = "available";

            }

            // Requiring alpha of exactly 1 keeps it uncollectable until the fade-in ends.
            if (State == "available" && mAlpha == 1)
            {
                mCollisionDetection = true;
            }
            else
            {
                mCollisionDetection = false;
            }

            mSymbolAnimator.Update(1);
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }



        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal, float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            // The guard stops repeat collection; dropping alpha to 0.999 makes the alpha checks
            // fail at once, before the fade begins.
            if (State != "collected" && mAlpha == 1)
            {
                State = "collected";
                mSymbolAnimationCounter = 0;
                mAlpha = 0.999f;

                mCollisionDetection = false;
                SetFade(1, 0.2f, 0.0625f);
                mSymbolAnimator.Play(0);
                this.mColliderType = mColliderType;
                for (int i = 0; i < 25; i++)
                {
                    float mX = (mRandom.Next(0, 100) - 50) / 10.0f;
                    float mY = (mRandom.Next(0, 100) - 50) / 30.0f;
                    mParticleManager.AddParticle(mBodyGeometry.Position, new Vector2(mX, mY - 5), false, mSparkleAnimation);
                }

            }
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources, mParticleManager);
        }

        /// <summary>
        /// Removal depends only on alpha reaching zero, not on State.
        /// </summary>
        public override bool GetDeadTest()
        {
            if (mAlpha <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            Color mColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * mAlpha));
            Animation mAnimation = mResources.GetAnimation(mAnimationNames[0]);
            SpriteEffects mSpriteEffects = SpriteEffects.None;
            mAnimation.Draw(mSpriteBatch, mBodyGeometry.Position, mSpriteEffects, mMainAnimationCounter, mBodyGeometry.Scale, 0, mColor, mZoomModify, mCamera, mResources);
            // Because the counter advances per Draw call, the ring moves outward one unit per
            // frame drawn.
            mSymbolAnimationCounter++;
            if (mSymbolAnimator.IsPlaying)
            {
                int[] mFrameGraphics;

                float mBaseScale = 1;
                float mSymbolOffset = 0;

                if (mColliderType == "slow")
                {
                    mFrameGraphics = mResources.GetAnimation("slow_down_symbol").mFrameGraphics;
                }
                else if (mColliderType == "speed")
                {
                    mFrameGraphics = mResources.GetAnimation("speed_up_symbol").mFrameGraphics;
                }
                else if (mColliderType == "bomb")
                {
                    mSymbolOffset = 160f;
                    mBaseScale = 0.67f;
                    mFrameGraphics = mResources.GetAnimation("bomb_symbol").mFrameGraphics;
                }
                else if (mColliderType == "mine")
                {
                    mSymbolOffset = 30f;
                    mBaseScale = 0.7f;
                    mFrameGraphics = mResources.GetAnimation("mine_symbol").mFrameGraphics;
                }
                else if (mColliderType == "sheild")
                {
                    mFrameGraphics = mResources.GetAnimation("sheild_symbol").mFrameGraphics;
                }
                else
                {
                    // Names with no symbol, such as "switch", draw no ring.
                    mFrameGraphics = null;
                }

                if (mFrameGraphics != null)
                {
                    // Changes frame every 5 draws and wraps, e.g. counter 23 with 4 frames gives
                    // 4.6 % 4 = 0.6, so frame 0.
                    int mFrameNumber = (int)((mSymbolAnimationCounter * 0.2f) % mFrameGraphics.Length);
                    Texture2D mTexture = mResources.GetTexture(mFrameGraphics[mFrameNumber]);
                    byte mA = (byte)(mSymbolAnimator.GetScalar(1) * 255);
                    // The origin sits mSymbolOffset/2 below the texture centre, e.g. 80 pixels for
                    // the bomb, which raises the sprite relative to its ring point.
                    Vector2 mOrigin = new Vector2(mTexture.Width, mTexture.Height + mSymbolOffset) / 2;
                    // Eight copies at 45-degree steps. Each one's distance is the counter plus
                    // twice the sum of channel 0 and 2 times a sine of its angle plus 12 times the
                    // rotation, so the wobble swings up to 4 units.
                    for (int i = 0; i < 8; i++)
                    {
                        float mAngle = MathHelper.ToRadians(45) * i;

                        float mX = (float)Math.Sin(mSymbolRotation + mAngle);
                        float mY = (float)Math.Cos(mSymbolRotation + mAngle);
                        Vector2 mP = new Vector2(mX, mY) * mSymbolAnimationCounter;
                        float mOffset = mSymbolAnimator.GetScalar(0) + (float)Math.Sin(mAngle + (mSymbolRotation * 12f)) * 2.0f;
                        mP += new Vector2(mX, mY) * mOffset * 2f;

                        mCamera.DrawSprite(mSpriteBatch, mTexture, mBodyGeometry.Position + mP, new Color((byte)255, (byte)255, (byte)255, mA), 0, mOrigin, new Vector2(mSymbolAnimator.GetScalar(1)) * mBaseScale, SpriteEffects.None, 1.0f);
                    }

                }
            }

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
