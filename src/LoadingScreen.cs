/*
 * Shows the loading graphic on a white screen, requests content loading on the first Update, then
 * counts Updates and names "start_screen" as the next screen while asking the storage manager for
 * a device. Draw animates the graphic only once that first request has been made.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using KittyRun.Engine;

namespace KittyRun
{
    class LoadingScreen : PetsMenuScreen
    {

        private Texture2D mTitle;
        private Effect mColorEffect;

        private int mLifeTimer;

        private bool mLoading;

        private bool mContentLoaded;

        private float mTimer;

        private float mAngle;

        public LoadingScreen()
        {
        }

        public override void Initalize(Dictionary<string, int> mSettings)
        {
            mContentLoaded = false;
            mLoading = false;
            
            mAngle = 0.0f;
            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources,out string mNewScreen)
        {

            mNewScreen = "";
            // The first call only sets the two settings flags to 1 and marks the content as
            // requested; the later branches wait for it.
            if (!mContentLoaded)
            {

                mSettings["resources_enabled"] = 1;
                mSettings["load_content"] = 1;
                mContentLoaded = true;
                
            }
            else if (mTimer > 5.0f)
            {
                // mTimer rises by 1 per Update, not by elapsed time, so starting from 0 this
                // branch is first reached on the seventh call (mTimer 6 > 5).
                mNewScreen = "start_screen";

                // This only flags a request when no device is chosen yet; the selector opens at
                // the manager's next Update.
                KittyRunGame.mStorageManager.PromptForDevice();
            }
            mTimer += 1.0f;
            mLifeTimer++;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            // The three sines run at slightly different rates, so the bob (±0.01) and the two
            // scale axes (0.8 ± 0.05) drift out of step.
            float yPos = (float)Math.Sin(mAngle) * 0.01f;
            float width = (float)Math.Sin(mAngle * 0.9f) * 0.05f;
            float height = (float)Math.Sin(mAngle * 1.07f) * 0.05f;
            if (mContentLoaded) mAngle+=MathHelper.ToRadians(5.0f);
            
            mTitle = KittyRunGame.mLoadingGraphic;

            mSpriteBatch.GraphicsDevice.Clear(Color.White);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend);


            // Half the texture size, passed as the origin so the graphic is placed and scaled
            // about its centre.
            Vector2 offset = new Vector2(mTitle.Width, mTitle.Height) / 2;

            mCamera.DrawUI(mSpriteBatch, mTitle, new Vector2(0.5f, 0.5f + yPos), new Color(255, 255, 255, 255), 0.0f, offset, new Vector2(0.8f + height, 0.8f + width), SpriteEffects.None);

            mSpriteBatch.End();
        }
    }
}
