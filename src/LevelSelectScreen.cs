/*
 * Runs the level select menu: five level boxes in a staggered column, each with a scores box
 * beside it, picked with the main controller. Update moves mCurrentOption up and down with
 * wrap-around and mSubOption between play and scores. On Jump it writes the choice into mSettings
 * and names the next screen through mNewScreen. Each Update first resets every highlight colour
 * and scale, then whitens and pulses the selected box; Draw only reads those fields. GetResources
 * must run before Draw, which reads the loaded textures.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using KittyRun.Engine;

namespace KittyRun
{
	internal class LevelSelectScreen : PetsMenuScreen
	{
        /// <summary>
        /// 0 selects the level box and 1 the scores box beside it; any up or down move resets it to
        /// 0.
        /// </summary>
        private int mSubOption = 0;
		private Texture2D mLevel1, mLevel2, mLevel3, mLevel4, mLevel5;
        private Texture2D mScoresBox;
        private Effect mColorEffect;
        /// <summary>
        /// Index n in these scale and colour fields belongs to option n; Update rewrites them each
        /// frame and Draw reads indices 0 to 4.
        /// </summary>
        float mLevel0Scale = 1.0f,
        mLevel1Scale = 1.0f,
        mLevel2Scale = 1.0f,
        mLevel3Scale = 1.0f,
        mLevel4Scale = 1.0f,
        mLevel5Scale = 1.0f,
        mLevel0ScoresScale = 1.0f,
        mLevel1ScoresScale = 1.0f,
        mLevel2ScoresScale = 1.0f,
        mLevel3ScoresScale = 1.0f,
        mLevel4ScoresScale = 1.0f,
        mLevel5ScoresScale = 1.0f;

        Color mLevel0Color,
            mLevel1Color,
            mLevel2Color,
            mLevel3Color,
            mLevel4Color,
            mLevel5Color,
            mLevel0ScoresColor,
            mLevel1ScoresColor,
            mLevel2ScoresColor,
            mLevel3ScoresColor,
            mLevel4ScoresColor,
            mLevel5ScoresColor;

		/// <summary>
		/// Selected level row, kept in 0 to 4 by the wrap in Update.
		/// </summary>
		private int mCurrentOption;

        /// <summary>
        /// Counts Update calls; it drives the highlight pulse and the background drift.
        /// </summary>
        private int mLifeTimer;

        /// <summary>
        /// Button states indexed by the Buttons enum cast to int; comparing them with mLastButtons
        /// finds the frame a button goes down.
        /// </summary>
        private bool[] mButtons;		
		private bool[] mLastButtons;

		private Texture2D mBackground0, mBackground1;

        private bool SaveGameOpen;


		public LevelSelectScreen() : base()
		{
			
		}
		/// <summary>
		/// Puts the selection back on the first level's play box, all gray at normal size, whenever
		/// the screen is set up, then runs the base setup.
		/// </summary>
		public override void Initalize(Dictionary<string, int> mSettings)
		{
			mLevel0Color = Color.Gray;
			mLevel1Color = Color.Gray;
			mLevel2Color = Color.Gray;
			mLevel3Color = Color.Gray;
			mLevel4Color = Color.Gray;
			mLevel5Color = Color.Gray;
			mLevel0ScoresColor = Color.Gray;
			mLevel1ScoresColor = Color.Gray;
			mLevel2ScoresColor = Color.Gray;
			mLevel3ScoresColor = Color.Gray;
			mLevel4ScoresColor = Color.Gray;
			mLevel5ScoresColor = Color.Gray;

			mLevel0Scale = 1.0f;
			mLevel1Scale = 1.0f;
			mLevel2Scale = 1.0f;
			mLevel3Scale = 1.0f;
			mLevel4Scale = 1.0f;
			mLevel5Scale = 1.0f;
			mLevel0ScoresScale = 1.0f;
			mLevel1ScoresScale = 1.0f;
			mLevel2ScoresScale = 1.0f;
			mLevel3ScoresScale = 1.0f;
			mLevel4ScoresScale = 1.0f;
			mLevel5ScoresScale = 1.0f;

			mSubOption = 0;
			mCurrentOption = 0;

			base.Initalize(mSettings);
		}

		public override void GetResources(ResourceLibrary mResources)
		{
			// Textures mLevel1 to mLevel5 are drawn for options 0 to 4, so the digit in each name
			// is one above its option.
			mLevel1 = mResources.GetTexture("box_level_jungle1");
            mLevel2 = mResources.GetTexture("box_level_ice1");
            mLevel3 = mResources.GetTexture("box_level_jungle2");
            mLevel4 = mResources.GetTexture("box_level_ice2");
            mLevel5 = mResources.GetTexture("box_level_game");

            this.mColorEffect = mResources.GetEffect("ColorEffect");

            mBackground0 = mResources.GetTexture("menu_background_2");
            mBackground1 = mResources.GetTexture("menu_background_1");

            mScoresBox = mResources.GetTexture("menu_box_scores");

            base.GetResources(mResources);
		}

		public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
		{
            mLevel0Color = Color.Gray;
            mLevel1Color = Color.Gray;
            mLevel2Color = Color.Gray;
            mLevel3Color = Color.Gray;
            mLevel4Color = Color.Gray;
            mLevel5Color = Color.Gray;
            mLevel0ScoresColor = Color.Gray;
            mLevel1ScoresColor = Color.Gray;
            mLevel2ScoresColor = Color.Gray;
            mLevel3ScoresColor = Color.Gray;
            mLevel4ScoresColor = Color.Gray;
            mLevel5ScoresColor = Color.Gray;

            mLevel0ScoresScale = 1.0f;
            mLevel1ScoresScale = 1.0f;
            mLevel2ScoresScale = 1.0f;
            mLevel3ScoresScale = 1.0f;
            mLevel4ScoresScale = 1.0f;
            mLevel5ScoresScale = 1.0f;

            mLevel0Scale = 1.0f;
            mLevel1Scale = 1.0f;
            mLevel2Scale = 1.0f;
            mLevel3Scale = 1.0f;
            mLevel4Scale = 1.0f;
            mLevel5Scale = 1.0f;

            int iPlayerIndex = 0;
            mNewScreen = "";

            //Updates the selected play mode
            mSettings.TryGetValue("main_controller", out iPlayerIndex);
            // TryGetValue sets iPlayerIndex to 0 when "main_controller" is missing, so the first
            // controller is read.
            mLastButtons = mControllers[iPlayerIndex].GetLastState();
            mButtons = mControllers[iPlayerIndex].GetState();
            // Down and Up act only on the frame the button goes down; Down wins if both go down
            // together.
            if (mButtons[(int)Buttons.Down] && mLastButtons[(int)Buttons.Down] == false)
            {
                mSubOption = 0;
                mCurrentOption++;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            else if (mButtons[(int)Buttons.Up] && mLastButtons[(int)Buttons.Up] == false)
            {
                mSubOption = 0;
                mCurrentOption--;
                mResources.GetSoundEffect(mSoundClick).Play();
            }

            // Left and Right are not edge-checked, but each needs the other sub-option to act, so
            // holding one toggles and clicks only once.
            if (mButtons[(int)Buttons.Left] && mSubOption == 1)
            {
                mSubOption = 0;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            if (mButtons[(int)Buttons.Right] && mSubOption == 0)
            {
                mSubOption = 1;
                mResources.GetSoundEffect(mSoundClick).Play();
            }

            // Wraps the row: Up from 0 gives 4 and Down from 4 gives 0.
            if (mCurrentOption < 0)
            {
                mCurrentOption = 4;
            }
            if (mCurrentOption > 4)
            {
                mCurrentOption = 0;
            }

            // Jump is true only on the frame its button goes down, so this fires once a press.
            if (mButtons[(int)Buttons.Jump])
            {
                mResources.GetSoundEffect(mSoundSelect).Play();
                if (mSubOption == 0)
                {
                    // Both "level" and "score_board" get the row index, so the following screen
                    // knows which level was chosen.
                    mSettings["level"] = mCurrentOption;
                    mSettings["score_board"] = mCurrentOption;
                    // Reading "game_mode" with the indexer throws KeyNotFoundException if it was
                    // never set. In Levels mode, or in any mode not listed, mNewScreen stays
                    // empty.
                    if (mSettings["game_mode"] == (int)GameMode.Levels)
                    {
                        mNewScreen = "";
                    }
                    else if (mSettings["game_mode"] == (int)GameMode.TimeTrial)
                    {
                        mNewScreen = "single_player_select_screen";
                    }
                    else if (mSettings["game_mode"] == (int)GameMode.Normal)
                    {
                        mNewScreen = "player_select_screen";
                    }
                }
                else
                {
                    // The scores box sends the same index to the high scores screen whatever the
                    // game mode.
                    mSettings["level"] = mCurrentOption;
                    mSettings["score_board"] = mCurrentOption;
                    mNewScreen = "high_scores_screen";
                }
            }

            // The pulse runs between 1.008 and 1.028 times normal size. The cosine argument grows
            // by 0.1 per update, so one cycle takes about 63 updates.
            float mFade = 1.018f + (float)(Math.Cos(mLifeTimer / 10.0f) * 0.01f);
            // Only the box matching both mSubOption and mCurrentOption is whitened and pulsed; all
            // others keep the gray and 1.0 set at the top of Update.
            if (mSubOption == 0)
            {
                if (mCurrentOption == 0)
                {
                    mLevel0Color = Color.White;
                    mLevel0Scale = mFade;
                }
                else if (mCurrentOption == 1)
                {
                    mLevel1Color = Color.White;
                    mLevel1Scale = mFade;
                }
                else if (mCurrentOption == 2)
                {
                    mLevel2Color = Color.White;
                    mLevel2Scale = mFade;
                }
                else if (mCurrentOption == 3)
                {
                    mLevel3Color = Color.White;
                    mLevel3Scale = mFade;
                }
                else if (mCurrentOption == 4)
                {
                    mLevel4Color = Color.White;
                    mLevel4Scale = mFade;
                }
                else if (mCurrentOption == 5)
                {
                    mLevel5Color = Color.White;
                    mLevel5Scale = mFade;
                }
            }
            else if (mSubOption == 1)
            {
                if (mCurrentOption == 0)
                {
                    mLevel0ScoresColor = Color.White;
                    mLevel0ScoresScale = mFade;
                }
                else if (mCurrentOption == 1)
                {
                    mLevel1ScoresColor = Color.White;
                    mLevel1ScoresScale = mFade;
                }
                else if (mCurrentOption == 2)
                {
                    mLevel2ScoresColor = Color.White;
                    mLevel2ScoresScale = mFade;
                }
                else if (mCurrentOption == 3)
                {
                    mLevel3ScoresColor = Color.White;
                    mLevel3ScoresScale = mFade;
                }
                else if (mCurrentOption == 4)
                {
                    mLevel4ScoresColor = Color.White;
                    mLevel4ScoresScale = mFade;
                }
                else if (mCurrentOption == 5)
                {
                    mLevel5ScoresColor = Color.White;
                    mLevel5ScoresScale = mFade;
                }
            }

            //Checks for the back button press
            mSettings.TryGetValue("main_controller", out iPlayerIndex);
            // Back or Shoot is checked after Jump, so on the same frame it overrides any screen
            // chosen above.
            bool[] buttons = mControllers[iPlayerIndex].GetState();
            if (buttons[(int)Buttons.Back] || buttons[(int)Buttons.Shoot])
            {
                mResources.GetSoundEffect(mSoundBack).Play();
                mNewScreen = "game_mode_screen";
            }

            // Initalize does not reset mLifeTimer, so the pulse and drift carry on across visits
            // to the screen.
            mLifeTimer++;
		}

		public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
		{
            mSpriteBatch.GraphicsDevice.Clear(Color.Cornsilk);

            Vector2 mOrigin;

            // All five level boxes use the first texture's centre as origin, which centres them
            // only if they share its size.
            mOrigin = new Vector2(mLevel1.Width, mLevel1.Height) / 2;
            float scale = 0.5f;
            // Everything is drawn in one alpha-blended batch, so the translucent overlay and gray
            // boxes blend over what is already drawn.
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            Vector2 mBackgroundOrigin = new Vector2(mBackground0.Width, mBackground0.Height) / 2;
            // The overlay drifts up to 0.01 around the centre (0.5, 0.5) on a sine and a cosine of
            // different rates. It is drawn at alpha 64 and 1.1 times size over the fixed base
            // background, using the base background's origin.
            float xOffset = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float yOffset = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            xOffset += 0.5f;
            yOffset += 0.5f;
            mCamera.DrawUI(mSpriteBatch, mBackground0, new Vector2(0.5f, 0.5f), Color.White, 0.0f, mBackgroundOrigin, new Vector2(1), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground1, new Vector2(xOffset, yOffset), new Color(255,255,255,64), 0.0f, mBackgroundOrigin, new Vector2(1.1f), SpriteEffects.None);
            // Boxes alternate between a left column at 0.27 and a right one at 0.63, with pairs
            // 0.25 apart and each right box 0.05 below its left partner. The base scale is 0.5
            // times the pulse.
            mCamera.DrawUI(mSpriteBatch, mLevel1, new Vector2(0.27f, 0.225f), mLevel0Color, 0.0f, mOrigin, new Vector2(mLevel0Scale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel2, new Vector2(0.63f, 0.275f), mLevel1Color, 0.0f, mOrigin, new Vector2(mLevel1Scale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel3, new Vector2(0.27f, 0.475f), mLevel2Color, 0.0f, mOrigin, new Vector2(mLevel2Scale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel4, new Vector2(0.63f, 0.525f), mLevel3Color, 0.0f, mOrigin, new Vector2(mLevel3Scale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel5, new Vector2(0.27f, 0.725f), mLevel4Color, 0.0f, mOrigin, new Vector2(mLevel4Scale * scale), SpriteEffects.None);


            // The origin X is 315 texels left of the box centre, so each scores box, drawn at its
            // level box's position, extends further right than a centred draw would.
            Vector2 mScoresOrigin = new Vector2((mScoresBox.Width - 630), mScoresBox.Height) / 2;
            mCamera.DrawUI(mSpriteBatch, mScoresBox, new Vector2(0.27f, 0.225f), mLevel0ScoresColor, 0.0f, mScoresOrigin, new Vector2(mLevel0ScoresScale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mScoresBox, new Vector2(0.63f, 0.275f), mLevel1ScoresColor, 0.0f, mScoresOrigin, new Vector2(mLevel1ScoresScale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mScoresBox, new Vector2(0.27f, 0.475f), mLevel2ScoresColor, 0.0f, mScoresOrigin, new Vector2(mLevel2ScoresScale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mScoresBox, new Vector2(0.63f, 0.525f), mLevel3ScoresColor, 0.0f, mScoresOrigin, new Vector2(mLevel3ScoresScale * scale), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mScoresBox, new Vector2(0.27f, 0.725f), mLevel4ScoresColor, 0.0f, mScoresOrigin, new Vector2(mLevel4ScoresScale * scale), SpriteEffects.None);

            //Draw Gamer Profile
            if (gamer != null)
            {
                // Drawn at the top right with its top-left corner as origin and at half size.
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture, new Vector2(0.85f, 0.1f), Color.White, 0.0f, new Vector2(0), new Vector2(0.5f), SpriteEffects.None);
            }
            
            // End flushes the deferred batch; nothing reaches the screen before it.
            mSpriteBatch.End();
		}


	}
}
