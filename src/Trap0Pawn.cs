/*
 * A fixed spiked-ball trap that waits for the ButtonPawn it is linked to. When that button reports
 * Pressed, the trap plays a TrapMovie and, on each update, moves to its original position plus
 * Direction × the movie's scalar 0 × Magnitude. When the movie stops, the trap deactivates.
 * GetDeadTest always returns false, so the trap never removes itself.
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
    class Trap0Pawn : Pawn
    {

        float mMainAnimationCounter = 0.0f;
        ParticleManager mParticleManager;

        int[] mSparkleAnimation;

        /// <summary>
        /// The default direction is (-1, 0). With the default magnitude of 350 and a scalar of 1,
        /// the ball sits 350 units toward negative X from its start.
        /// </summary>
        Vector2 mDirection = new Vector2(-1.0f, 0.0f);


        Vector2 mOriginalPosition;

        float h = 0.0f;

        float mMagnitude = 350.0f;

        ButtonPawn mButtonPawn;

        /// <summary>
        /// Without a linked button, the trap never activates.
        /// </summary>
        public ButtonPawn Button
        {
            set
            {
                mButtonPawn = value;
            }
        }

        public Vector2 Direction
        {
            set
            {
                mDirection = value;
            }
        }

        public float Magnitude
        {
            set
            {
                mMagnitude = value;
            }
        }

        Movie mMotionPath;

        int mSoundWooshID = 0;

        /// <summary>
        /// A motion path whose scalar 0 eases out from 0 to 1 over the span 0–20, holds at 1 over
        /// 20–60, and returns to 0 over 60–80. The "woosh" function entries sit at the starts of
        /// the outward and return spans.
        /// </summary>
        class TrapMovie : Movie
        {
            int mSoundID;
            ResourceLibrary mResources;

            public TrapMovie(int mSoundID, ResourceLibrary mResources) : base(80)
            {
                this.mResources = mResources;
                this.mSoundID = mSoundID;

                AddFunction("woosh", 0, 0);
                AddFunction("", 1, 0);
                AddScalar(0.0f, 1.0f, 0, 20, 2.0f, 0);
              
                AddScalar(1.0f, 1.0f, 20, 60, 2.0f, 0);
                
                AddFunction("woosh", 60, 0);
                AddFunction("", 61, 0);
                AddScalar(1.0f, 0.0f, 60, 80, -2.0f, 0);

            }

            /// <summary>
            /// Only "woosh" has an effect here: it plays the sound ID passed in. Every name is
            /// still forwarded to the base class.
            /// </summary>
            public override void Functions(string mFunctionName)
            {
                if (mFunctionName == "woosh")
                {
                    mResources.GetSoundEffect(mSoundID).Play();
                }
                base.Functions(mFunctionName);
            }

        }

        public Trap0Pawn(Vector2 mPosition, ResourceLibrary mResources) : base(mPosition)
        {
            mPawnCollisionDetection = false;
            mCollisionResponse = false;

            AddAnimation("ball_spikes");

            // The starting position is kept, so the trap's motion is always an offset from the
            // spot where it was placed.
            mOriginalPosition = mPosition;

            mBodyGeometry = new Circle(mPosition, 120.0f, 0.4f);

            mBodyType = 1;

            mFixed = true;

            mOriginalPosition = mPosition;

            mSoundWooshID = mResources.GetSoundEffectID("woosh");

            // The movie holds the sound ID and the resource library so it can play the woosh when
            // its function entries fire.
            mMotionPath = new TrapMovie(mSoundWooshID, mResources);

        }

        public override void GetResources(ResourceLibrary mResources)
        {
           
            base.GetResources(mResources);
        }

        bool mActivated = false;


        public override void UpdateLogic(GameTime mGameTime, Level mLevel,
            ParticleManager mParticleManager, ResourceLibrary mResources,
            List<Pawn>mLocalPawns)
        {
            this.mParticleManager = mParticleManager;
            mMainAnimationCounter++;


            // mActivated makes a press start the movie only once per run. If the button still
            // reports Pressed after the run ends, the trap fires again on the next update.
            if (mButtonPawn != null)
            {
                if (mButtonPawn.Pressed && mActivated == false)
                {
                    Console.WriteLine("TRAP!");

                    mActivated = true;

                    mMotionPath.Play(0);
                }
            }

            if (mActivated == true)
            {
                // Position is set directly from the scalar rather than accumulated. For example, a
                // scalar of 0.5 with the defaults places the ball 175 units toward negative X from
                // its origin.
                Vector2 mMotion = mDirection * mMotionPath.GetScalar(0) * mMagnitude;

                mBodyGeometry.Position = mMotion + mOriginalPosition;

                // The trap stays active until the movie stops playing. After that it holds
                // whatever position the last scalar gave it.
                if (mMotionPath.IsPlaying == false) 
                {
                    mActivated = false;
                }
            }

            
            // The movie advances one step per update, after the scalar has been read, so each
            // position uses the previous step's value.
            mMotionPath.Update(1);


            h = h + 0.02f;

            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }

        public override void GetHit(Pawn mColliderPawn, string mColliderType, Vector2 mHitNormal,
            float mHitDepth, ResourceLibrary mResources, ParticleManager mParticleManager)
        {
            
            base.GetHit(mColliderPawn, mColliderType, mHitNormal, mHitDepth, mResources,
                mParticleManager);
        }

        /// <summary>
        /// The trap is permanent and is never reported dead.
        /// </summary>
        public override bool GetDeadTest()
        {
            return false;
        }

        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera,
            ResourceLibrary mResources)
        {
            // The ball is always drawn unflipped, tinted by alpha converted to a byte.
            Color mColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255.0f * mAlpha));

            Animation mAnimationPointer = mResources.GetAnimation(mAnimationNames[0]); ;

            SpriteEffects mEffect = SpriteEffects.None;

            mAnimationPointer.Draw(mSpriteBatch, mBodyGeometry.Position, mEffect,
                mMainAnimationCounter, mBodyGeometry.Scale, 0.0f, mColor, mZoomModify, mCamera,
                mResources);

            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }

    }
}
