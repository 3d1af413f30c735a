/*
 * Shows one score board as a ten-row table of names and times in minutes, seconds and
 * milliseconds, over a dimmed background with a slowly drifting copy. Initalize reads the board
 * named in the settings, takes and clears its highlight flag and finds the entry with the latest
 * date; when highlighted, that entry is drawn orange and the first Update plays a sound, the goal
 * sound if it is the top row and the coin sound otherwise. Update returns "level_select_screen"
 * through its out parameter when Back, Start or Jump is pressed on the main controller.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;
using KittyRun.Engine;

namespace KittyRun
{
    class HighScoresScreen : PetsMenuScreen
    {
        //IO
        bool[] mButtons;
        bool[] mLastButtons;

        //Structures
        List<PlayerPawn> mPlayers;

        //Textures
        Texture2D[] mPlayerHubs;

        //Fonts
        SpriteFont mFont;

        //Backgrounds
        Texture2D mBackground;
        int mLifeTimer;
        
        //Noise
        int mSoundGoal, mSoundCoin;
        /// <summary>
        /// False means a score sound is still due; Update plays it once and then sets this true.
        /// </summary>
        bool mScoreNoise;

        GameScore[] mScores;

        bool mHighlight;

        DateTime mNewestScore;
        int mNewestScorePosition;

        public HighScoresScreen()
            : base()
        {
            mPlayerHubs = new Texture2D[4];
        }

        //Get resources
        public override void GetResources(ResourceLibrary mResources)
        {
            mSoundGoal = mResources.GetSoundEffectID("get_goal");
            mSoundCoin = mResources.GetSoundEffectID("get_coin");


            mBackground = mResources.GetTexture("menu_background_1");
            mFont = mResources.GetFont(0);

            mPlayerHubs[0] = mResources.GetTexture("hud_hub_kitty");
            mPlayerHubs[1] = mResources.GetTexture("hud_hub_dog");
            mPlayerHubs[2] = mResources.GetTexture("hud_hub_rabbit");
            mPlayerHubs[3] = mResources.GetTexture("hud_hub_lizard");


            base.GetResources(mResources);
        }

        //Initialize
        public override void Initalize(Dictionary<string, int> mSettings)
        {
            mHighlight = false;
            mLifeTimer = 0;

            // The indexer throws KeyNotFoundException if "score_board" is missing from the
            // settings.
            ScoreBoard mBoard = ScoreBoardManager.mScoreBoards[mSettings["score_board"]];

            mScores = mBoard.GetScores();
            mHighlight = mBoard.mHighlight;
            // Clearing the board's flag means only the first screen that reads it shows the
            // highlight and plays the sound; later visits see it false.
            mBoard.mHighlight = false;

            // Starting from a tick count of 1 lets any later date win; the strict comparison keeps
            // the earlier index when two entries share the newest Date.
            mNewestScore = new DateTime(1);

            for (int i = 0; i < mScores.Length; i++)
            {
                if (mScores[i].Date > mNewestScore)
                {
                    mNewestScorePosition = i;
                    mNewestScore = mScores[i].Date;
                }
            }

            if (mHighlight)
            {
                mScoreNoise = false;
            }
            else
            {
                mScoreNoise = true;
            }

            base.Initalize(mSettings);
        }

        //Control input
        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
        {
            if (!mScoreNoise)
            {
                if (mNewestScorePosition == 0)
                {
                    mResources.GetSoundEffect(mSoundGoal).Play();
                }
                else
                {
                    mResources.GetSoundEffect(mSoundCoin).Play();
                }

                mScoreNoise = true;
            }

            mNewScreen = "";
                       
            int mController;
            // TryGetValue leaves mController at 0 when the key is missing, so the first controller
            // is read.
            mSettings.TryGetValue("main_controller", out mController);
            bool[] mButtons = mControllers[mController].GetState();
            // The current button state is read with no comparison to the previous frame, so a
            // button already held triggers the switch on this update.
            if (mButtons[(int)Buttons.Back] || mButtons[(int)Buttons.Start] 
                || mButtons[(int)Buttons.Jump])
            {
                mResources.GetSoundEffect(mSoundBack).Play();
                mNewScreen = "level_select_screen";
            }

            mLifeTimer++;
        }

        //Draw
        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.Black);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            //Background
            Vector2 mOrigin = new Vector2(mBackground.Width, mBackground.Height) / 2.0f;
            // The drifting copy moves at most 0.01 of the screen around the centre, and the two
            // frequencies keep x and y out of step; at mLifeTimer 0 the position is (0.5, 0.51).
            float mOffsetX = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float mOffsetY = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            mOffsetX += 0.5f;
            mOffsetY += 0.5f;

            mCamera.DrawUI(mSpriteBatch, mBackground,
                new Vector2(0.5f),
                new Color(64, 64, 64, 255),
                0,
                mOrigin, new Vector2(1.0f), SpriteEffects.None);

            mCamera.DrawUI(mSpriteBatch, mBackground,
                new Vector2(mOffsetX, mOffsetY),
                new Color(32, 32, 32, 64),
                0,
                mOrigin, new Vector2(1.1f), SpriteEffects.None);

            //Scores
            float mSeperation = 0.06f;
            // Rows are spaced 0.06 apart around 0.5, height = 0.5 + (i - 5) * 0.06, so row 0 sits
            // at 0.2 and row 9 at 0.74; the loop reads ten entries from mScores.
            for (int i = 0; i < 10; ++i)
            {
                Color mColor = Color.White;
                if (mHighlight && mScores[i].Date == mNewestScore)
                {
                    mColor = Color.Orange;
                }

                float mHeight = i * mSeperation;
                mHeight -= 5*mSeperation;
                mHeight += 0.5f;

                Vector2 mNamePosition = new Vector2(0.2f, mHeight);
                Vector2 mScorePosition = new Vector2(0.7f, mHeight);

                mCamera.DrawFont(mSpriteBatch, mScores[i].Name, mFont, mNamePosition, mColor);

                // Score is taken as milliseconds: 83456 splits into 1, 23 and 456 and is shown as
                // 01:23:456, with minutes and seconds padded to two digits and milliseconds to
                // three.
                TimeSpan mTimespan = TimeSpan.FromMilliseconds(mScores[i].Score);
                string mMilliseconds, mSeconds, mMinutes;
                mMilliseconds = mTimespan.Milliseconds.ToString("#000");
                mSeconds = mTimespan.Seconds.ToString("#00");
                mMinutes = mTimespan.Minutes.ToString("#00");

                mCamera.DrawFont(mSpriteBatch, mMinutes + ":" + mSeconds + ":" + mMilliseconds, mFont, mScorePosition + new Vector2(0.0f, 0.0f), mColor);
            }

            // Guide.IsTrialMode is true while the game runs as a trial, so the warning is drawn
            // only then.
            if (Guide.IsTrialMode == true)
            {
                mCamera.DrawFont(mSpriteBatch, "TRIAL MODE ONLY: TIMES WILL NOT BE SAVED.", mFont, new Vector2(0.2f, 0.82f), Color.Red);
            }

            if (gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture,
                    new Vector2(0.85f, 0.1f),
                    Color.White,
                    0,
                    new Vector2(), new Vector2(0.5f), SpriteEffects.None);
            }
                       
            mSpriteBatch.End();            
        }
    }
}
