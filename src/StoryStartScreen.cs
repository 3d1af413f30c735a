/*
 * Shows a story image before a single-player run. Only the main controller is read: Back or Attack
 * returns to "level_select_screen", and Jump goes on to "single_player_select_screen". Both checks
 * use the held state, and Jump is tested last, so it wins if both are down in the same frame. Draw
 * places the image over a yellow-tinted background with the same slow drift the other menus use.
 * The gamer picture appears when the base screen has a gamer set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;

namespace KittyRun
{
    class StoryStartScreen : PetsMenuScreen
    {
        bool[] mButtons;
        bool[] mLastButtons;

        List<PlayerPawn> mPlayers;
        Texture2D[] mPlayerHubs;
        Texture2D mStory;

        SpriteFont mFont;
        Texture2D mBackground;

        int mLifeTimer = 0;

        bool mHighlight;

        int mSoundGoal;
        int mSoundCoin;

        public StoryStartScreen()
        {
            mPlayerHubs = new Texture2D[4];
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            // Loads sound IDs, the story image, the background, font 0 and four HUD textures. Draw
            // uses only the story image and the background.
            mSoundGoal = mResources.GetSoundEffectID("get_goal");
            mSoundCoin = mResources.GetSoundEffectID("get_coin");
            mStory = mResources.GetTexture("story_start");
            mBackground = mResources.GetTexture("menu_background_2");
            mFont = mResources.GetFont(0);
            mPlayerHubs[0] = mResources.GetTexture("hud_hub_kitty");
            mPlayerHubs[1] = mResources.GetTexture("hud_hub_dog");
            mPlayerHubs[2] = mResources.GetTexture("hud_hub_rabbit");
            mPlayerHubs[3] = mResources.GetTexture("hud_hub_lizard");

            base.GetResources(mResources);
        }

        public override void Initalize(Dictionary<string, int> mSettings)
        {
            // Reset on every entry, so the background drift always starts from the same phase.
            mLifeTimer = 0;
            base.Initalize(mSettings);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
        {
            mNewScreen = "";

            int mMainController;
            // If the key is missing, TryGetValue leaves 0, so controller 0 is read.
            mSettings.TryGetValue("main_controller", out mMainController);

            bool[] mState = mControllers[mMainController].GetState();

            if (mState[(int)Buttons.Back] || mState[(int)Buttons.Attack])
            {
                mResources.GetSoundEffect(mSoundBack).Play();
                mNewScreen = "level_select_screen";
            }

            // Tested after Back and Attack, so it overwrites their target screen when both are
            // held.
            if(mState[(int)Buttons.Jump])
            {
                mResources.GetSoundEffect(mSoundSelect).Play();
                mNewScreen = "single_player_select_screen";
            }

            mLifeTimer += 1;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            // Clears to black. The first background copy is then tinted yellow and a 64-alpha
            // drifting copy is drawn over it.
            mSpriteBatch.GraphicsDevice.Clear(Color.Black);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            Vector2 mBackgroundHalf = new Vector2(mBackground.Width, mBackground.Height) / 2f;

            float mBackX = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float mBackY = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            mBackX += 0.5f;
            mBackY += 0.5f;

            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f), Color.Yellow, 0, mBackgroundHalf, Vector2.One, SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mBackX, mBackY), new Color(255, 255, 255, 64), 0, mBackgroundHalf, new Vector2(1.1f), SpriteEffects.None);

            Vector2 mStoryHalf = new Vector2(mStory.Width, mStory.Height) / 2f;
            // Placed slightly right of centre at 0.53 and drawn at 80% scale.
            mCamera.DrawUI(mSpriteBatch, mStory, new Vector2(0.53f, 0.5f), Color.White, 0, mStoryHalf, new Vector2(0.8f), SpriteEffects.None);

            // gamer and mGamerProfile belong to the base screen. They are set in StartMenuScreen
            // after sign-in.
            if (gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture, new Vector2(0.85f, 0.10f), Color.White, 0, new Vector2(0), new Vector2(0.5f), SpriteEffects.None);
            }
            
            mSpriteBatch.End();
        }
    }
}
