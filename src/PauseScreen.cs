/*
 * Pause menu with two choices: resume, or quit to the game mode menu. Initalize pauses the audio
 * and resets the highlight. Update reads the main controller to move a two-entry wrapping cursor.
 * It then either resumes by setting the shared pause setting to 2, or names game_mode_screen as
 * the next screen. Draw renders the heading and both entries using the scale and colour Update
 * chose.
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
    class PauseScreen : PetsMenuScreen
    {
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

        /// <summary>
        /// Never reset; drives the background drift.
        /// </summary>
        int mLifeTimer;

        /// <summary>
        /// Frames since the last cursor move. Restarting it makes the pulse begin at its peak.
        /// </summary>
        float mTimer;

        /// <summary>
        /// Pulsing scale given to the selected entry. The per-entry scales and colours are
        /// rewritten every Update, so the values set in Initalize matter only for a Draw before the
        /// first Update.
        /// </summary>
        float mOptionScale = 1f;
        float mTextScale0 = .7f;
        float mTextScale1 = .7f;
        float mTextScale2 = .7f;
        float mTextScale3 = .7f;
        Color mTextColor0 = Color.Gray;
        Color mTextColor1 = Color.Gray;
        Color mTextColor2 = Color.Gray;
        Color mTextColor3 = Color.Gray;

        int mCurrentOption;

        bool[] mButtons;
        bool[] mLastButtons;

        public PauseScreen() : base() 
        { 

        }

        public override void Initalize(Dictionary<String, int> mSettings)
        {
            mTextScale0 = .7f;
            mTextScale1 = .7f;
            mTextScale2 = .7f;
            mTextScale3 = .7f;
            mTextColor0 = Color.Gray;
            mTextColor1 = Color.Gray;
            mTextColor2 = Color.Gray;
            mTextColor3 = Color.Gray;
            mOptionScale = .7f;

            mCurrentOption = 0;

            // Stops the music on entry. Both resume paths call AudioManager.Resume, while quitting
            // to game_mode_screen leaves the music to that screen's Initalize, which calls
            // SetSong(0).
            AudioManager.Pause();
            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mTitle = mResources.GetTexture("menu_box_title");
            mBackground = mResources.GetTexture("menu_background_1");
            mColorEffect = mResources.GetEffect("ColorEffect");

            mText1 = mResources.GetTexture("paused_return_text");
            mText0 = mResources.GetTexture("paused_title_text");
            mText2 = mResources.GetTexture("paused_text");

            mInstructionsControls = mResources.GetTexture("menu_controls_text");
            mInstructionsItems = mResources.GetTexture("menu_items_text");
            mInstructionsScoring = mResources.GetTexture("menu_scoring_text");
            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<String, int> mSettings, ResourceLibrary mResources, out String mNewScreen)
        {
            int mTempController = 0;

            mNewScreen = "";

            mSettings.TryGetValue("main_controller", out mTempController);

            mLastButtons = mControllers[mTempController].GetLastState();
            mButtons = mControllers[mTempController].GetState();

            // Down lowers the index and Up raises it. With only options 0 and 1 plus wrapping,
            // either press toggles the entry: 0 minus 1 wraps to 1, and 1 plus 1 wraps to 0.
            if (mButtons[(int)Buttons.Down] == true && mLastButtons[(int)Buttons.Down] == false)
            {
                mTimer = 0f;
                mCurrentOption = mCurrentOption - 1;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            else if (mButtons[(int)Buttons.Up] == true && mLastButtons[(int)Buttons.Up] == false)
            {
                mTimer = 0f;
                mCurrentOption = mCurrentOption + 1;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            if (mCurrentOption < 0)
            {
                mCurrentOption = 1;
            }
            if (mCurrentOption > 1)
            {
                mCurrentOption = 0;
            }

            // Each frame starts with all entries gray at 0.7, so only the current entry is
            // highlighted.
            mTextScale0 = .7f;
            mTextScale1 = .7f;
            mTextScale2 = .7f;
            mTextScale3 = .7f;
            mTextColor0 = Color.Gray;
            mTextColor1 = Color.Gray;
            mTextColor2 = Color.Gray;
            mTextColor3 = Color.Gray;
            // The pulse runs between 0.65 and 0.75. At mTimer 0, cos gives 1, so a newly selected
            // entry starts at 0.75.
            mOptionScale = (float)(Math.Cos(mTimer * .07f) / 20d) + .7f;

            if (mCurrentOption == 0)
            {
                mTextColor0 = Color.White;
                mTextScale0 = mOptionScale;
            }
            else if (mCurrentOption == 1)
            {
                mTextColor1 = Color.White;
                mTextScale1 = mOptionScale;
            }
            else if (mCurrentOption == 2)
            {
                mTextColor2 = Color.White;
                mTextScale2 = mOptionScale;
            }

            // Jump is true only on the frame it goes down (ControlManager), so a Jump held while
            // pausing does not resume.
            if (mButtons[(int)Buttons.Jump] == true)
            {
                // Resuming writes 2 to the shared pause setting for whatever reads it, while
                // quitting only names the next screen. The cursor returns to 0 either way.
                if (mCurrentOption == 0)
                {
                    mResources.GetSoundEffect(mSoundBack).Play();
                    AudioManager.Resume();
                    mSettings["pause"] = 2;
                }
                else if (mCurrentOption == 1)
                {
                    mResources.GetSoundEffect(mSoundBack).Play();
                    mNewScreen = "game_mode_screen";
                }
                mCurrentOption = 0;
            }

            // Start is edge-tested, so a held Start fires only on the frame it goes down. It
            // resumes whichever entry is selected.
            if (mButtons[(int)Buttons.Start] == true && mLastButtons[(int)Buttons.Start] == false)
            {
                mResources.GetSoundEffect(mSoundBack).Play();
                AudioManager.Resume();
                mSettings["pause"] = 2;
            }

            mTimer += 1f;
            mLifeTimer += 1;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            
            Vector2 mBackgroundMiddle = new Vector2(mBackground.Width, mBackground.Height) / 2f;
            Vector2 mText0Middle = new Vector2(mText0.Width, mText0.Height) / 2f;
            Vector2 mText1Middle = new Vector2(mText1.Width, mText1.Height) / 2f;

            // The overlay drifts up to 0.01 around the centre, as in the mode menu.
            float mSinTimer = (float)Math.Sin(mLifeTimer * .03f) * .01f;
            float mCosTimer = (float)Math.Cos(mLifeTimer * .043f) * .01f;

            mSinTimer += .5f;
            mCosTimer += .5f;

            // The background is tinted sky blue, then a translucent 1.1-scale copy drifts over it.
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(.5f, .5f), Color.SkyBlue, 0f, mBackgroundMiddle, new Vector2(1f), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mSinTimer, mCosTimer), new Color(255, 255, 255, 64), 0f, mBackgroundMiddle, new Vector2(1.1f), SpriteEffects.None);

            mCamera.DrawUI(mSpriteBatch, mText2, new Vector2(.46f, .23f), Color.White, 0f, mText0Middle, new Vector2(1f), SpriteEffects.None);

            // Depends on mGamerProfile being set whenever the static gamer is.
            if (MenuScreen.gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture, new Vector2(0.85f, 0.1f), Color.White, 0f, new Vector2(), new Vector2(0.5f), SpriteEffects.None);
            }

            mSpriteBatch.End();

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            // Entry 0 (resume) sits above entry 1 (quit to game_mode_screen), each drawn with the
            // colour and scale Update chose.
            mCamera.DrawUI(mSpriteBatch, mText0, new Vector2(.5f, .65f), mTextColor0, 0f, mText0Middle, new Vector2(mTextScale0), SpriteEffects.None);
			mCamera.DrawUI(mSpriteBatch, mText1, new Vector2(.5f , .75f), mTextColor1, 0f, mText1Middle, new Vector2(mTextScale1), SpriteEffects.None);
            

            mSpriteBatch.End();
        }
    }
}
