/*
 * Adds a timed banner to the level: a BumpMovie fades and scales a texture in and out over 240
 * frames after each Initalize. Update advances the movie one frame before the base simulation.
 * DrawForeground draws the banner while it plays, picking the map or arrow texture by the game
 * mode read from settings. Initalize must run before Update or DrawForeground, since both use the
 * movie it creates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    class PetsLevel : Level
    {
        // Bump UI
        Movie mBumpMovie = null;
        Texture2D mArrowBump;
        Texture2D mMapBump;
        class BumpMovie : Movie
        {
            ResourceLibrary mResources;
            public BumpMovie(ResourceLibrary mResources)
                : base(240)
            {
                this.mResources = mResources;

                // Layer 0 is opacity: fade in over frames 0-30, hold, then fade out over 180-240.
                AddScalar(0, 1, 0, 30, 2.0f, 0);
                AddScalar(1, 1, 30, 180, 1.0f, 0);
                AddScalar(1, 0, 180, 240, 1.0f, 0);

                // Layer 1 is scale: hold 0.7, ease out to 1.1 by frame 120, settle to 1 by 160. At
                // frame 70: t = 0.5, eased 1 - 0.5^4 = 0.9375, value 0.7 + 0.4 * 0.9375 = 1.075.
                AddScalar(0.7f, 0.7f, 0, 20, 1.0f, 1);
                AddScalar(0.7f, 1.1f, 20, 120, -4.0f, 1);
                AddScalar(1.1f, 1, 120, 160, 2.0f, 1);
                AddScalar(1, 1, 160, 240, 1.0f, 1);
            }

            public override void Functions(string mFunctionName)
            {
                base.Functions(mFunctionName);
            }
        }

        protected int mGameMode = 0;
        public PetsLevel() : base() { }

        public override void Initalize(Dictionary<string, int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            // Built once and replayed from frame 0 on each later Initalize.
            if(mBumpMovie == null)
                mBumpMovie = new BumpMovie(mResources);
            mBumpMovie.Play(0);

            // The dictionary indexer throws KeyNotFoundException if settings lack "game_mode".
            mGameMode = mSettings["game_mode"];
        }

        public override void Update(GameTime mGameTime, ParticleManager mParticleManager, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            // Bump movie
            mBumpMovie.Update(1);

            base.Update(mGameTime, mParticleManager, mResources, mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mMapBump = mResources.GetTexture("text_map_bump");
            mArrowBump = mResources.GetTexture("text_arrow_bump");
            
            base.GetResources(mResources);
        }

        public override void DrawForeground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            if (mBumpMovie.IsPlaying)
            {
                Texture2D mTexture;
                if (mGameMode == (int)GameMode.Normal || mGameMode == (int)GameMode.Levels)
                {
                    mTexture = mMapBump;
                }
                else
                {
                    mTexture = mArrowBump;
                }
                Vector2 mOrigin = new Vector2(mTexture.Width,mTexture.Height)/2.0f;

                // Opacity 0-1 becomes a byte alpha by truncation, so 0.25 gives 63; the scale key
                // multiplies 0.7, so the banner grows from 0.49 to 0.77 and settles at 0.7.
                Byte mValue1 = (Byte)(mBumpMovie.GetScalar(0) * 255.0f);
                float mValue2 = mBumpMovie.GetScalar(1);

                mCamera.DrawUI(mSpriteBatch, mTexture, new Vector2(0.5f, 0.35f), new Color((Byte)255, (Byte)255, (Byte)255, mValue1), 0.0f, mOrigin, 0.7f*new Vector2(mValue2,mValue2), SpriteEffects.None);
            }


            base.DrawForeground(mSpriteBatch, mResources, mCamera);
        }

    }
}
