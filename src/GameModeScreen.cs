/*
 * Lets the player pick one of three game modes and records the choice in the shared settings
 * dictionary. Initalize starts song 0 and resets the box scales, and GetResources loads the
 * textures. Each frame, Update reads the main controller, moves a wrapping cursor over options 0
 * to 2, writes settings and names the next screen. Draw then renders the pulsing cursor state that
 * Update left. mLifeTimer restarts on each cursor move, while mLifeTimer2 never restarts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using KittyRun.Engine;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace KittyRun
{
    class GameModeScreen : PetsMenuScreen
    {
        Texture2D mBackground;

        Texture2D mSurvivalBox;
        /// <summary>
        /// Per-box multipliers on the base draw scale. Update keeps them at 1 except for the
        /// selected box.
        /// </summary>
        float mMultiPlayerBoxScale = 1.0f;
        Texture2D mTimeAttackBox;
        float mTimeAttackBoxScale = 1.0f;
        Texture2D mMultiPlayerBox;
        float mSurvivalBoxScale = 1.0f;

        Texture2D mScoresBox;

        Effect mColorEffect;
        /// <summary>
        /// Cursor index: 0 is multiplayer, 1 is time attack and 2 is survival, matching the
        /// branches in Update and the box positions in Draw.
        /// </summary>
        int mCurrentOption = 0;
        /// <summary>
        /// Reset to 0 on each cursor move. Draw highlights a box only while this is 0.
        /// </summary>
        int mSubOption = 0;
        int mLifeTimer;
        int mLifeTimer2;

        bool[] mButtons;
        bool[] mLastButtons;
        private bool SaveGameOpen;

        public GameModeScreen() : base() 
        { 

        }

        public override void Initalize(Dictionary<String, int> mSettings)
        {
            AudioManager.SetSong(0);

            mMultiPlayerBoxScale = 1f;
            mTimeAttackBoxScale = 1f;
            mSurvivalBoxScale = 1f;

            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mBackground = mResources.GetTexture("menu_background_2");

            mMultiPlayerBox = mResources.GetTexture("menu_box_multiplayer");
            mSurvivalBox = mResources.GetTexture("menu_box_survival");
            mTimeAttackBox = mResources.GetTexture("menu_box_timeattack");

            mScoresBox = mResources.GetTexture("menu_box_scores");

            mColorEffect = mResources.GetEffect("ColorEffect");

            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<String, int> mSettings, ResourceLibrary mResources, out String mNewScreen)
        {
            int mTempController = 0;
         
            mNewScreen = "";

            // If the key is missing, TryGetValue leaves mTempController at 0, so controller 0 is
            // read.
            mSettings.TryGetValue("main_controller", out mTempController);
            
            mLastButtons = mControllers[mTempController].GetLastState();
            mButtons = mControllers[mTempController].GetState();

            // Down and Up are edge-tested against the previous state, so holding a direction moves
            // the cursor once. Down is tested first, so pressing both moves down.
            if (mButtons[(int)Buttons.Down] == true && mLastButtons[(int)Buttons.Down] == false)
            {
                mLifeTimer = 0;
                mCurrentOption += 1;
                mSubOption = 0;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            else if (mButtons[(int)Buttons.Up] == true && mLastButtons[(int)Buttons.Up] == false)
            {
                mLifeTimer = 0;
                mCurrentOption -= 1;
                mSubOption = 0;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            // Wrap the cursor: Up from 0 gives -1, which becomes 2, and Down from 2 gives 3, which
            // becomes 0.
            if (mCurrentOption < 0)
            {
                mCurrentOption = 2;
            }
            if (mCurrentOption > 2)
            {
                mCurrentOption = 0;
            }

            // Jump needs no edge test here: ControlManager makes it true only on the frame its
            // button goes down, so a button held from the previous menu selects nothing.
            if (mButtons[(int)Buttons.Jump] == true)
            {
                mResources.GetSoundEffect(mSoundSelect).Play();
                if (mCurrentOption == 0)
                {
                    // The chosen mode is stored as an int in the shared settings for later screens
                    // to read. The Levels choice also resets the story step and sets 3 lives.
                    mSettings["game_mode"] = (int)GameMode.Normal;
                    mNewScreen = "multi_level_select_screen";
                }
                else if (mCurrentOption == 1)
                {
                    mSettings["game_mode"] = (int)GameMode.TimeTrial;
                    mNewScreen = "level_select_screen";
                }
                else if (mCurrentOption == 2)
                {
                    mSettings["story_iteration"] = 0;
                    mSettings["lives"] = 3;
                    mSettings["game_mode"] = (int)GameMode.Levels;
                    mNewScreen = "story_start_screen";
                }
            }

            // The pulse runs between 1.008 and 1.028. Since mLifeTimer is zeroed on each move, a
            // newly selected box starts at its largest size, because cos(0) gives 1.028.
            float mBound = 1.018f + (float)(Math.Cos(mLifeTimer / 10f) * .01f);
            // Only the selected box gets the pulse. The others are forced back to 1, so a box just
            // left does not keep its last size.
            if (mCurrentOption == 0)
            {
                mMultiPlayerBoxScale = mBound;
                mTimeAttackBoxScale = 1f;
                mSurvivalBoxScale = 1f;
            }

            if (mCurrentOption == 1)
            {
                mTimeAttackBoxScale = mBound;
                mMultiPlayerBoxScale = 1f;
                mSurvivalBoxScale = 1f;
            }

            if (mCurrentOption == 2)
            {
                mSurvivalBoxScale = mBound;
                mMultiPlayerBoxScale = 1f;
                mTimeAttackBoxScale = 1f;
            }

            mSettings.TryGetValue("main_controller", out mTempController);

            // Back and Shoot have no edge test here and are checked after Jump. If both fire in
            // one frame, main_menu_screen replaces the mode choice, though the settings already
            // written stay.
            bool[] mBackButtons = mControllers[mTempController].GetState();

            if (mBackButtons[(int)Buttons.Back] == true || mBackButtons[(int)Buttons.Shoot] == true)
            {
                mResources.GetSoundEffect(mSoundBack).Play();
                mNewScreen = "main_menu_screen";
            }

            mLifeTimer2 += 1;
            mLifeTimer += 1;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);

            // These centres are used as draw origins, so each box scales and is positioned about
            // its middle.
            Vector2 mMPMiddle = new Vector2(mMultiPlayerBox.Width, mMultiPlayerBox.Height) / 2f;
            Vector2 mSurvivalMiddle = new Vector2(mSurvivalBox.Width, mSurvivalBox.Height) / 2f;
            Vector2 mTimeMiddle = new Vector2(mTimeAttackBox.Width, mTimeAttackBox.Height) / 2f;

            float mScale = .96f;

            Vector2 mBackgroundMiddle = new Vector2(mBackground.Width, mBackground.Height) / 2f;

            // The background overlay drifts within 0.01 of 0.5 on each axis, at a different rate
            // per axis.
            float mSinTimer = (float)Math.Sin(mLifeTimer2 * .03f) * .01f;
            float mCosTimer = (float)Math.Cos(mLifeTimer2 * .043f) * .01f;

            mSinTimer += .5f;
            mCosTimer += .5f;

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(.5f), Color.White, 0f, mBackgroundMiddle, Vector2.One, SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mSinTimer, mCosTimer), new Color(255, 255, 255, 64), 0f, mBackgroundMiddle, new Vector2(1.1f), SpriteEffects.None);
            mSpriteBatch.End();

            // Brightness of the selected box: sin/4+0.25 spans 0 to 0.5, 1 minus that spans 0.5 to
            // 1, and 1 minus a third of that spans about 0.667 to 0.833, which is a byte of 170 to
            // 212. At mLifeTimer 0 the value is 0.75, giving byte 191.
            float mOptionTimer = (float)(Math.Sin(mLifeTimer * .08f) / 4d) + .25f;

            mOptionTimer = 1 - mOptionTimer;
            mOptionTimer = 1 - (mOptionTimer / 3.0f);

            byte mOptionByte = (byte)(mOptionTimer * 255f);
            Color TempMulti = Color.Gray;
            Color TempTime = Color.Gray;
            Color TempSurvival = Color.Gray;

            if (mSubOption == 0)
            {
                if (mCurrentOption == 0)
                {
                    TempMulti = new Color(mOptionByte, mOptionByte, mOptionByte, (byte)255);
                }
                else if (mCurrentOption == 1)
                {
                    TempTime = new Color(mOptionByte, mOptionByte, mOptionByte, (byte)255);
                }
                else if (mCurrentOption == 2)
                {
                    TempSurvival = new Color(mOptionByte, mOptionByte, mOptionByte, (byte)255);
                }
            }

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            // Boxes sit at y 0.25, 0.5 and 0.75 in option order 0, 1, 2, so Down moves the
            // highlight down the screen. Each box is scaled by 0.96 times its own pulse
            // multiplier.
            mCamera.DrawUI(mSpriteBatch, mSurvivalBox, new Vector2(0.27f, 0.75f), TempSurvival, 0f, mSurvivalMiddle, new Vector2(mScale) * mSurvivalBoxScale, SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mTimeAttackBox, new Vector2(0.73f, 0.5f), TempTime, 0f, mTimeMiddle, new Vector2(mScale) * mTimeAttackBoxScale, SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mMultiPlayerBox, new Vector2(0.27f, 0.25f), TempMulti, 0f, mMPMiddle, new Vector2(mScale) * mMultiPlayerBoxScale, SpriteEffects.None);

            // Relies on mGamerProfile having been set alongside gamer.
            if (MenuScreen.gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture, new Vector2(0.85f, 0.1f), Color.White, 0f, new Vector2(), new Vector2(0.5f), SpriteEffects.None);
            }

            mSpriteBatch.End();
        }
    }
}
