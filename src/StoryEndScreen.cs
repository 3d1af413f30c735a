using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using KittyRun.Engine;

namespace KittyRun
{
    class StoryEndScreen : PetsMenuScreen
    {
        // Keyboard/controller mappings
        bool[] mButtons;
        bool[] mLastButtons;

        // HUD will display player info
        List<PlayerPawn> mPlayers;
        Texture2D[] mPlayerHubs;
        Texture2D mStory;
        SpriteFont mFont;
        Texture2D mBackground;

        int mLifeTimer;
        bool mHighlight;

        int mSoundGoal;
        int mSoundCoin;

        public StoryEndScreen()
        {
            mPlayerHubs = new Texture2D[4];
        }

        override public void GetResources(ResourceLibrary mResources)
        {
            // Grab sound effects
            mSoundGoal = mResources.GetSoundEffectID("get_goal");
            mSoundCoin = mResources.GetSoundEffectID("get_coin");

            // Grab graphics
            mStory = mResources.GetTexture("story_end");
            mBackground = mResources.GetTexture("menu_background_2");
            mFont = mResources.GetFont(0);
            mPlayerHubs[0] = mResources.GetTexture("hud_hub_kitty");
            mPlayerHubs[1] = mResources.GetTexture("hud_hub_dog");
            mPlayerHubs[2] = mResources.GetTexture("hud_hub_rabbit");
            mPlayerHubs[3] = mResources.GetTexture("hud_hub_lizard");

            // Pass it along to the base
            base.GetResources(mResources);
        }

        /// <summary>
        /// Just to be sure, this will always configure itself when started
        /// </summary>
        /// <param name="mSettings"></param>
        public override void Initalize(Dictionary<string, int> mSettings)
        {
            // Initalize variables
            mLifeTimer = 0;

            // Pass back to baseclass for the rest
            base.Initalize(mSettings);
        }

        /// <summary>
        /// Allow control over mouse or keyboard
        /// </summary>
        /// <param name="mControllers"></param>
        /// <param name="mSettings"></param>
        /// <param name="mNewScreen"></param>
        public override void Update(List<ControlManager> mControllers,
                                        Dictionary<string, int> mSettings,
                                        ResourceLibrary mResources,
                                        out string mNewScreen)
        {
            mNewScreen = "";

            // Fetch the controller state
            int mode;
            mSettings.TryGetValue("main_controller", out mode);
            // If "main_controller" is missing, TryGetValue leaves mode at 0 and the first
            // controller is read; a value of -1 would be out of range for this list.
            bool[] buttons = mControllers[mode].GetState();


            // Return to game mode selection
            if (buttons[(int)Buttons.Jump])
            {
                // mSoundSelect is not set in this class and is expected to come from the base
                // class resources.
                mResources.GetSoundEffect(mSoundSelect).Play();
                mNewScreen = "game_mode_screen";
            }

            // Counts frames for the background animation, and is reset to zero each time the
            // screen is initialised.
            mLifeTimer++;
        }

        /// <summary>
        /// Draw the menu
        /// </summary>
        /// <param name="mSpriteBatch"></param>
        /// <param name="mCamera"></param>
        /// <param name="mResources"></param>
        public override void Draw(SpriteBatch mSpriteBatch,
                                        Camera mCamera,
                                        ResourceLibrary mResources)
        {
            // Clear to nice color
            mSpriteBatch.GraphicsDevice.Clear(Color.Black);

            // Alpha blend for semi-transparent items
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            // "Warp speed" effect
            Vector2 backOrigin = new Vector2(mBackground.Width, mBackground.Height) * 0.5f;
            // The offset is a sine wave of amplitude 0.01 of the screen, so the overlay drifts at
            // most 1% either way around the center.
            float offX = ((float)Math.Sin(mLifeTimer * 0.03f) * 0.01f);
            // The different rate (0.043 against 0.03) keeps the X and Y motion out of phase, so
            // the overlay traces a wandering loop instead of a straight line.
            float offY = ((float)Math.Cos(mLifeTimer * 0.043f) * 0.01f);
            offX = offX + 0.5f;
            offY = offY + 0.5f;
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f, 0.5f), Color.Honeydew, 0, backOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.None);
            // A copy of the background at 110% size and alpha 64 (about a quarter) is drawn over
            // the still one to make the shimmering effect.
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(offX, offY), new Color(255, 255, 255, 64), 0, backOrigin, new Vector2(1.1f, 1.1f), SpriteEffects.None);

            // Story picture
            Vector2 storyOrigin = new Vector2(mStory.Width, mStory.Height) * 0.5f;
            mCamera.DrawUI(mSpriteBatch, mStory, new Vector2(0.53f, 0.5f), Color.White, 0,
                storyOrigin,
                new Vector2(0.8f),
                SpriteEffects.None);

            // The picture is taken from mGamerProfile while the null test is on gamer, so both
            // have to be set together.
            if (MenuScreen.gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, MenuScreen.mGamerProfile.GamerPicture,
                    new Vector2(0.85f, 0.1f), Color.White, 0.0f, 
                    Vector2.Zero,
                    new Vector2(0.5f, 0.5f), SpriteEffects.None);
            }
            
            // Done drawing
            mSpriteBatch.End();
        }
    }
}
