/*
 * A purchase screen for trial mode, driven by the main controller. Edge-detected Up and Down
 * presses move the selection between option 0 (purchase) and option 1 (exit), and the selected
 * item pulses in scale. Start on option 0 opens the Marketplace for the matching player index when
 * purchasing is allowed, while Start on option 1 sets the game's quit flag. The screen returns
 * "main_menu_screen" once trial mode ends or when Attack or Shoot is held. Draw layers two
 * backgrounds, the box art, the purchase item or a sign-in message, the exit item and, when a
 * gamer is present, the gamer picture.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
#endregion

namespace KittyRun
{
    class BuyGameScreen : PetsMenuScreen
    {
        /// <summary>
        /// Four scale and color slots exist, but Update only ever highlights slots 0 and 1.
        /// </summary>
        float mTextScale0 = 0.7f;        
        float mTextScale1 = 0.7f;
        float mTextScale2 = 0.7f;
        float mTextScale3 = 0.7f;

        Color mTextColor0 = Color.Gray;
        Color mTextColor1 = Color.Gray;
        Color mTextColor2 = Color.Gray;
        Color mTextColor3 = Color.Gray;

        Texture2D mTitle;
        Texture2D mBackground;
        Texture2D mPlayText;
        Texture2D mOptionsText;
        Texture2D mExitText;
        Texture2D mInstructionsText;
        Texture2D mBoxArt;

        Effect mColorEffect;

        int mLifeTimer = 0;

        /// <summary>
        /// These arrays are indexed by (int)Buttons and are replaced on every Update by the
        /// controller's current and previous states.
        /// </summary>
        bool[] mButtons = new bool[8];
        bool[] mLastButtons = new bool[8];

        bool SaveGameOpen = false;

        SpriteFont mFont;

        public BuyGameScreen()
        {
        }

        /// <summary>
        /// Restores the un-highlighted look and reads the purchase privilege from the gamer, when
        /// one is available, before the base initialization runs.
        /// </summary>
        public override void Initalize(Dictionary<string, int> mSettings)
        {
            mTextScale0 = 0.7f;
            mTextScale1 = 0.7f;
            mTextScale2 = 0.7f;
            mTextScale3 = 0.7f;

            mTextColor0 = Color.Gray;
            mTextColor1 = Color.Gray;
            mTextColor2 = Color.Gray;
            mTextColor3 = Color.Gray;

            if (gamer != null) 
            {
                 GamerPrivileges priv = gamer.Privileges;
                 mCanBuy = priv.AllowPurchaseContent;
            }

            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mTitle = mResources.GetTexture("menu_box_title");
            mBackground = mResources.GetTexture("menu_background_1");
            mColorEffect = mResources.GetEffect("ColorEffect");
            mInstructionsText = mResources.GetTexture("menu_box_instructions");
            mPlayText = mResources.GetTexture("menu_box_purchase");
            mOptionsText = mResources.GetTexture("menu_box_options");
            mExitText = mResources.GetTexture("menu_box_exit");
            mBoxArt = mResources.GetTexture("box_art");
            
            mFont = mResources.GetFont(0);

            base.GetResources(mResources);
        }

        /// <summary>
        /// Drives the pulse of the highlighted item. It is reset to zero on every selection change,
        /// so the pulse restarts at its peak.
        /// </summary>
        float mTimer = 0;
        int mCurrentOption = 0;


        /// <summary>
        /// Refreshed from the gamer's privileges on every Update, so the screen reacts when a
        /// profile signs in or out.
        /// </summary>
        bool mCanBuy = false;
        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings,
            ResourceLibrary mResources, out string mNewScreen)
        {
            int mPlayerNumber = 0;
            mNewScreen = "";

            // If the key is missing, TryGetValue leaves mPlayerNumber at 0, so controller 0 is
            // used.
            mSettings.TryGetValue("main_controller", out mPlayerNumber);
            mLastButtons = mControllers[mPlayerNumber].GetLastState();
            mButtons = mControllers[mPlayerNumber].GetState();

            if (gamer != null) 
            {
                GamerPrivileges priv = gamer.Privileges;
                mCanBuy = priv.AllowPurchaseContent;
            }

            // A press only counts on the frame the button goes from up to down. If Down and Up
            // both go down in the same frame, Down wins.
            if (mButtons[(int)Buttons.Down] &&
                mLastButtons[(int)Buttons.Down] == false)
            {
                mTimer = 0.0f;
                mCurrentOption++;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            else if (mButtons[(int)Buttons.Up] &&
                mLastButtons[(int)Buttons.Up] == false)
            {
                mTimer = 0.0f;
                mCurrentOption--;
                mResources.GetSoundEffect(mSoundClick).Play();
            }

            // With purchasing allowed, the selection wraps, so -1 becomes 1 and 2 becomes 0.
            // Without it, the selection is pinned to exit.
            if (mCanBuy)
            {
                if (mCurrentOption < 0)
                    mCurrentOption = 1;
                if (mCurrentOption > 1)
                    mCurrentOption = 0;
            }
            else
            {
                mCurrentOption = 1;
            }

            // All items are set back to gray at 0.7 before only the selected one is highlighted.
            mTextScale0 = 0.7f;
            mTextScale1 = 0.7f;
            mTextScale2 = 0.7f;
            mTextScale3 = 0.7f;

            mTextColor0 = Color.Gray;
            mTextColor1 = Color.Gray;
            mTextColor2 = Color.Gray;
            mTextColor3 = Color.Gray;

            // The scale pulses as 0.7 plus cos(mTimer * 0.07) / 20. At mTimer 0 it is 0.75, and it
            // ranges from 0.65 to 0.75 with a period of about 90 ticks.
            float mModify = (float)(Math.Cos((double)(mTimer * 0.07f)) / 20.0f) + 0.7f;

            if(mCurrentOption == 0)
            {
                mTextColor0 = Color.White;
                mTextScale0 = mModify;
            }
            else if (mCurrentOption == 1)
            {
                mTextColor1 = Color.White;
                mTextScale1 = mModify;
            }

            // Maps controller numbers 0, 1 and 2 to PlayerIndex One, Two and Three, and any other
            // number to Four.
            PlayerIndex LiveIndex = PlayerIndex.One;

            if (mPlayerNumber == 0)
                LiveIndex = PlayerIndex.One;
            else if (mPlayerNumber == 1)
                LiveIndex = PlayerIndex.Two;
            else if (mPlayerNumber == 2)
                LiveIndex = PlayerIndex.Three;
            else
                LiveIndex = PlayerIndex.Four;

            // Start is read from the current state only, so this branch acts on every Update while
            // the button is held.
            if (mButtons[(int)Buttons.Start])
            {
                // The Marketplace opens only when option 0 is selected, the gamer is signed in to
                // Live and purchasing is allowed.
                if (mCurrentOption == 0 && gamer.IsSignedInToLive)
                {
                    if (gamer != null)
                    {
                        if (mCanBuy == true)
                        {
                            Guide.ShowMarketplace(LiveIndex);
                        }
                    }
                }
                else if (mCurrentOption == 1)
                {
                    KittyRunGame.mQuit = true;
                }
            }

            // Once the game is no longer in trial mode, this screen hands control back to the main
            // menu.
            if (!Guide.IsTrialMode)
            {
                mNewScreen = "main_menu_screen";
            }

            bool[] mCurrentButtons = mControllers[mPlayerNumber].GetState();

            // Holding Attack or Shoot plays the back sound and returns to the main menu,
            // regardless of the selection.
            if (mCurrentButtons[(int)Buttons.Attack]
                || mCurrentButtons[(int)Buttons.Shoot])
            {
                mResources.GetSoundEffect(mSoundBack).Play();
                mNewScreen = "main_menu_screen";
            }

            // Both timers advance once per Update. mLifeTimer is never reset, so the background
            // drift in Draw runs continuously.
            mTimer++;
            mLifeTimer++;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera,
            ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend,
                        SpriteSortMode.Deferred,
                        SaveStateMode.None);

            // Each origin is at the texture's center, so every position passed to DrawUI places
            // the center of that texture.
            Vector2 mOrigin = new Vector2((float)mBackground.Width, (float)mBackground.Height) / 2.0f;
            Vector2 mOrigin2 = new Vector2((float)mTitle.Width, (float)mTitle.Height) / 2.0f;
            Vector2 mOrigin3 = new Vector2((float)mPlayText.Width, (float)mPlayText.Height) / 2.0f;
            Vector2 mOrigin4 = new Vector2((float)mOptionsText.Width, (float)mOptionsText.Height) / 2.0f;
            Vector2 mOrigin5 = new Vector2((float)mInstructionsText.Width, (float)mInstructionsText.Height) / 2.0f;
            Vector2 mOrigin6 = new Vector2((float)mExitText.Width, (float)mExitText.Height) / 2.0f;
            Vector2 mOrigin7 = new Vector2((float)mBoxArt.Width, (float)mBoxArt.Height) / 2.0f;

            // The overlay's position wobbles by ±0.01 around 0.5 on each axis. The two different
            // frequencies keep the movement from repeating as a simple line.
            float mTime = (float)Math.Sin((double)(mLifeTimer * 0.03f)) * 0.01f;
            float mTime2 = (float)Math.Cos((double)(mLifeTimer * 0.043f)) * 0.01f;

            mTime = mTime + 0.5f;
            mTime2 = mTime2 + 0.5f;

            // The first pass is the full background tinted sky blue. The second is a translucent
            // (alpha 64) copy scaled by 1.1 at the drifting position.
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f),
                Color.SkyBlue, 0.0f, mOrigin, Vector2.One, SpriteEffects.None);

            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mTime, mTime2),
                new Color(255, 255, 255, 64), 0.0f, mOrigin, new Vector2(1.1f), SpriteEffects.None);

            mCamera.DrawUI(mSpriteBatch, mBoxArt, new Vector2(0.5f, 0.4f),
                Color.White, 0.0f, mOrigin7, new Vector2(0.5f), SpriteEffects.None);

            if (mCanBuy)
            {
                mCamera.DrawUI(mSpriteBatch, mPlayText, new Vector2(0.5f, 0.75f),
                    mTextColor0, 0.0f, mOrigin3, new Vector2(mTextScale0), SpriteEffects.None);
            }
            else
            {
                // The message is drawn twice, first in black shifted by 0.0016 and then in white
                // on top, which gives it a drop shadow.
                mCamera.DrawFont(mSpriteBatch, "Please sign in to XBOX LIVE to purchase game.", mFont, new Vector2(0.225f, 0.72f) + new Vector2(0.0016f), Color.Black);
                mCamera.DrawFont(mSpriteBatch, "Please sign in to XBOX LIVE to purchase game.", mFont, new Vector2(0.225f, 0.72f), Color.White);


            }

            // The exit item uses slot 1, matching option 1 in Update.
            mCamera.DrawUI(mSpriteBatch, mExitText, new Vector2(0.5f, 0.82f),
                mTextColor1, 0.0f, mOrigin6, new Vector2(mTextScale1), SpriteEffects.None);

            if (gamer != null)            
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture, new Vector2(0.85f, 0.10f),
                    Color.White, 0.0f, new Vector2(0.0f), new Vector2(0.5f), SpriteEffects.None);

            mSpriteBatch.End();
        }

    }
}
