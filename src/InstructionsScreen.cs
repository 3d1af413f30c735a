/*
 * Shows an instructions screen with three pages, controls, items and scoring, chosen with Left and
 * Right on the main controller. Update moves and wraps the page index, resets the labels to gray,
 * highlights the current label with a pulsing scale, and asks for the main menu when Jump, Shoot,
 * Attack or Back is down. Draw reads the index, colors and scales that Update sets. GetResources
 * must run before Draw, since Draw reads the sizes of the textures it loads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using KittyRun.Engine;

namespace KittyRun
{
    class InstructionsScreen : PetsMenuScreen
    {
        // Screen resources
        Texture2D mTitle;
        Texture2D mBackground;
        Texture2D mPlayText;
        Texture2D mText0;
        Texture2D mText1;
        Texture2D mText2;
        Texture2D mInstructionsControls;
        Texture2D mInstructionsItems;
        Texture2D mInstructionsScoring;

        Effect mColorEffect;

        bool[] mButtons;
        bool[] mLastButtons;

        float mTextScale0 = 0.7f;
        float mTextScale1 = 0.7f;
        float mTextScale2 = 0.7f;
        float mTextScale3 = 0.7f;

        Color mTextColor0 = Color.Gray;
        Color mTextColor1 = Color.Gray;
        Color mTextColor2 = Color.Gray;
        Color mTextColor3 = Color.Gray;

        /// <summary>
        /// mLifeTimer drives the drifting clouds and is never reset, while mTimer drives the label
        /// pulse and restarts at each page change.
        /// </summary>
        int mLifeTimer = 0;

        bool SaveGameOpen;

        float mTimer = 0.00f;

        int mCurrentOption = 0;

        public InstructionsScreen()
        {
        }

        public override void Initalize(Dictionary<string, int> mSettings)
        {
            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mTitle = mResources.GetTexture("menu_box_title");
            mBackground = mResources.GetTexture("menu_background_1");
            mColorEffect = mResources.GetEffect("ColorEffect");

            mText0 = mResources.GetTexture("instructions_controls_text");
            mText1 = mResources.GetTexture("instructions_items_text");
            mText2 = mResources.GetTexture("instructions_scoring_text");
            mInstructionsControls = mResources.GetTexture("menu_controls_text");
            mInstructionsItems = mResources.GetTexture("menu_items_text");
            mInstructionsScoring = mResources.GetTexture("menu_scoring_text");

            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
        {
            int mMainController = 0;
            mNewScreen = "";

            // Controls
            mSettings.TryGetValue("main_controller", out mMainController);
            mLastButtons = mControllers[mMainController].GetLastState();
            mButtons = mControllers[mMainController].GetState();

            // Both edge tests compare with the previous update, so holding Left moves one page
            // only. If Left and Right are pressed together, Left wins because of the else.
            if (mButtons[(int)ControlManager.Buttons.Left] && !mLastButtons[(int)ControlManager.Buttons.Left])
            {
                mResources.GetSoundEffect(mSoundClick).Play();
                mTimer = 0;
                mCurrentOption--;
            }
            else if (mButtons[(int)ControlManager.Buttons.Right] && !mLastButtons[(int)ControlManager.Buttons.Right])
            {
                mResources.GetSoundEffect(mSoundClick).Play();
                mTimer = 0;
                mCurrentOption++;
            }

            // Wraps the index into 0 to 2: Left on page 0 gives -1 and then 2, and Right on page 2
            // gives 3 and then 0.
            if (mCurrentOption < 0)
                mCurrentOption = 2;
            if (mCurrentOption > 2)
                mCurrentOption = 0;

            // Every label is reset to gray at 0.7 on each update, so only the current page's label
            // ends up highlighted.
            mTextScale0 = 0.7f;
            mTextScale1 = 0.7f;
            mTextScale2 = 0.7f;
            mTextScale3 = 0.7f;
            mTextColor0 = Color.Gray;
            mTextColor1 = Color.Gray;
            mTextColor2 = Color.Gray;
            mTextColor3 = Color.Gray;

            // The scale swings between 0.65 and 0.75. After a page change mTimer is 0 and the
            // cosine is 1, so the new label starts at 0.75.
            float mBlink = 0.7f + (float)(Math.Cos(mTimer * 0.07f) / 20.0f);

            if (mCurrentOption == 0)
            {
                mTextColor0 = Color.White;
                mTextScale0 = mBlink;
            }
            else if (mCurrentOption == 1)
            {
                mTextColor1 = Color.White;
                mTextScale1 = mBlink;
            }
            else if (mCurrentOption == 2)
            {
                mTextColor2 = Color.White;
                mTextScale2 = mBlink;
            }

            // Jump and Attack arrive from ControlManager as one-update pulses, while Shoot and
            // Back stay true as long as they are held.
            if (mButtons[(int)ControlManager.Buttons.Jump]
                || mButtons[(int)ControlManager.Buttons.Shoot]
                || mButtons[(int)ControlManager.Buttons.Attack]
                || mButtons[(int)ControlManager.Buttons.Back])
            {
                mNewScreen = "main_menu_screen";
                mResources.GetSoundEffect(mSoundBack).Play();
            }

            mTimer++;
            mLifeTimer++;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            Vector2 mTitleOffset = new Vector2(mTitle.Width, mTitle.Height) / 2.0f;
            Vector2 mBackgroundOffset = new Vector2(mBackground.Width, mBackground.Height) / 2.0f;

            Vector2 mText0Offset = new Vector2(mText0.Width, mText0.Height) / 2;
            Vector2 mText1Offset = new Vector2(mText1.Width, mText1.Height) / 2;
            Vector2 mText2Offset = new Vector2(mText2.Width, mText2.Height) / 2;

            // The cloud layer drifts at most 0.01 from 0.5 on each axis, at different rates on X
            // and Y.
            float mClouds1X = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float mClouds1Y = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            mClouds1X += 0.5f;
            mClouds1Y += 0.5f;

            // The background is drawn twice: a sky-blue tinted base, then a faint copy with alpha
            // 64 at 1.1 scale whose position follows the drift above.
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f), Color.SkyBlue, 0, mBackgroundOffset, new Vector2(1), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mClouds1X, mClouds1Y), new Color(255, 255, 255, 64), 0, mBackgroundOffset, new Vector2(1.1f), SpriteEffects.None);

             // Half-size vectors are passed as the draw origin, so each texture is placed by its
             // centre.
             Vector2 mInstructionsControlsOffset = new Vector2(mInstructionsControls.Width, mInstructionsControls.Height) / 2;
            Vector2 mInstructionsItemsOffset = new Vector2(mInstructionsItems.Width, mInstructionsItems.Height) / 2;
            Vector2 mInstructionsScoringOffset = new Vector2(mInstructionsScoring.Width, mInstructionsScoring.Height) / 2;

            // Any index other than 0 or 1 shows the scoring page; Update keeps the index in range.
            if (mCurrentOption == 0)
                mCamera.DrawUI(mSpriteBatch, mInstructionsControls, new Vector2(0.5f), Color.White, 0, mInstructionsControlsOffset, new Vector2(0.61f), SpriteEffects.None);
            else if (mCurrentOption == 1)
                mCamera.DrawUI(mSpriteBatch, mInstructionsItems, new Vector2(0.5f, 0.42f), Color.White, 0, mInstructionsItemsOffset, new Vector2(0.50f), SpriteEffects.None);
            else
                mCamera.DrawUI(mSpriteBatch, mInstructionsScoring, new Vector2(0.5f), Color.White, 0, mInstructionsScoringOffset, new Vector2(0.61f), SpriteEffects.None);

            // The three tab labels sit in a row at 0.25, 0.50 and 0.75, each drawn with the color
            // and scale Update chose for it.
            mCamera.DrawUI(mSpriteBatch, mText0, new Vector2(0.25f, 0.8f), mTextColor0, 0, mText0Offset, new Vector2(mTextScale0), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mText1, new Vector2(0.50f, 0.8f), mTextColor1, 0, mText1Offset, new Vector2(mTextScale1), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mText2, new Vector2(0.75f, 0.8f), mTextColor2, 0, mText2Offset, new Vector2(mTextScale2), SpriteEffects.None);

            if (gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture, new Vector2(0.85f, 0.1f), Color.White, 0, new Vector2(), new Vector2(0.5f), SpriteEffects.None);
            }

            mSpriteBatch.End();
        }
    }
}
