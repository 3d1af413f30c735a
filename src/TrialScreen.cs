/*
 * Shows a trial notice screen: GetResources fetches the background and title textures that Draw
 * needs, Update asks for "main_menu_screen" once the main controller presses jump or start, and
 * the Update counter mLifeTimer drives a slow drift of a faint, enlarged background copy in Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using KittyRun.Engine;

namespace KittyRun
{

    /// <summary>
    /// Implements a menu screen, which is a screen within the menu
    /// </summary>
    class TrialScreen : PetsMenuScreen
    {
        Texture2D mStartBox;
        Texture2D mTitle;
        Texture2D mBackground;
        Boolean mSignedIn;
        Single mStartScale = 1f;
        Boolean mXBox;

        /// <summary>
        /// Incremented once per Update and read by Draw as the phase of the background drift.
        /// </summary>
        float mLifeTimer = 0f;
        
        /// <summary>
        /// Initialize a the menu screen
        /// </summary>
        public TrialScreen()
        {
            mXBox = true;
        }

        public override void Initalize(Dictionary<string, int> mSettings)
        {
            AudioManager.SetSong(0);
            base.Initalize(mSettings);
        }

        /// <summary>
        /// Get resources for this level from the resource library
        /// </summary>
        /// <param name="mResources"> The resource library</param>
        /// <returns>True if the resources load</returns>
        public override void GetResources(ResourceLibrary mResources)
        {
            // Both names must be registered with AddTexture and loaded, because GetTexture returns
            // null for unknown names and Draw reads their Width and Height.
            mBackground = mResources.GetTexture("menu_background_1");
            mTitle = mResources.GetTexture("menu_box_trial_text");

            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, 
            ResourceLibrary mResources, out String mNewScreen)
        {
            // The empty string is returned whenever neither button is down.
            mNewScreen = "";

            Int32 mMainController;
            // If the setting is absent, TryGetValue leaves 0, so controller 0 is read.
            mSettings.TryGetValue("main_controller", out mMainController);
            Boolean[] mControllState = mControllers[mMainController].GetState();

            // Checked on every Update, so a button already held when the screen appears switches
            // at once.
            if (mControllState[(Int32)Buttons.Jump] == true || mControllState[(Int32)Buttons.Start] == true)
                mNewScreen = "main_menu_screen";

            mLifeTimer++;
            
        }

        /// <summary>
        /// Draws main menu onto the screen
        /// </summary>
        /// <param name="mSpriteBatch">Used to implement drawing functions for the menu</param>
        /// <param name="mCamera">The camera</param>
        /// <param name="mResources">Game Resources</param>
        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);
            
            Vector2 mTitleOrigin = new Vector2((Single)mTitle.Width, (Single)mTitle.Height) / 2f;
            Vector2 mBackgroundOrigin = new Vector2((Single)mBackground.Width, (Single)mBackground.Height) / 2f;

            Single mXMove, mYMove;
           
            // Each axis sways ±0.01 around 0.5; at mLifeTimer 0 this gives (0.5, 0.51). The
            // periods of about 209 and 146 updates differ, so the path wanders instead of tracing
            // a circle.
            mXMove = (float)(Math.Sin((double)(mLifeTimer * .03f))) * .01f;
            mYMove = (float)(Math.Cos((double)(mLifeTimer * .043f))) * .01f;

            mXMove += .5f;
            mYMove += .5f;
            
            
            // Immediate sorting draws in call order: the opaque background, then the 1.1-scale
            // copy at alpha 64 of 255, then the title on top.
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(.5f), Color.White, 0, mBackgroundOrigin, new Vector2(1f), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mXMove, mYMove), new Color(255, 255, 255, 64), 0, mBackgroundOrigin, new Vector2(1.1f), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mTitle, new Vector2(.5f, .5f), Color.White, 0f, mTitleOrigin, new Vector2(1f), SpriteEffects.None);
            mSpriteBatch.End();
        }


    }
}
