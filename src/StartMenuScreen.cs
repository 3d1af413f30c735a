/*
 * The title screen. It waits for any controller to press Start, stores that controller as
 * "main_controller", and maps its index to a PlayerIndex. When mXBox is set, it looks each frame
 * for a signed-in gamer with that PlayerIndex. If none is found and the Guide is closed, it opens
 * the sign-in Guide. Once a match exists and the Guide is closed, it stores the gamer and profile
 * and moves to the trial or main menu depending on Guide.IsTrialMode. When mXBox is false,
 * pressing Start moves straight to the menu without any sign-in. Draw shows the wobbling
 * background, the title and a pulsing start box.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using KittyRun.Engine;

namespace KittyRun
{
    class StartMenuScreen : PetsMenuScreen
    {
        Texture2D mStartBox;
        Texture2D mTitle;
        Texture2D mBackground;

        PlayerIndex mStartedIndex;
        bool mStarted = false;
        bool mSignedIn = false;

        bool mMatched = false;
        int mGamerID = -1;

        /// <summary>
        /// Initialized to true and not changed in this class, so the sign-in path is the one that
        /// runs.
        /// </summary>
        bool mXBox = true;

        float mStartScale = 1f;

        float mLifeTimer = 0;

        bool mShowSignIn = false;


        public override void Initalize(Dictionary<string, int> mSettings)
        {
            mMatched = false;
            mSignedIn = false;
            mStarted = false;
            mShowSignIn = false;

            // Starts song 0 whenever the screen is entered.
            AudioManager.SetSong(0);

            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mBackground = mResources.GetTexture("menu_background_3");
            mStartBox = mResources.GetTexture("menu_box_start");
            mTitle = mResources.GetTexture("menu_box_title");

            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
        {
            mNewScreen = "";

            // Uses mMatched and mGamerID left by the previous Update. The screen therefore leaves
            // one frame after the match is found and the Guide has closed.
            if (Gamer.SignedInGamers.Count > 0 && !Guide.IsVisible && mStarted && mMatched)
            {
                gamer = Gamer.SignedInGamers[mGamerID];

                if(gamer != null)
                {
                    mResources.GetSoundEffect(mSoundSelect).Play();

                    if (Guide.IsTrialMode)
                    {
                        mNewScreen = "trial_menu_screen";
                    }
                    else
                    {
                        mNewScreen = "main_menu_screen";
                    }

                    mGamerProfile = gamer.GetProfile();
                    mGamerPicture = mGamerProfile.GamerPicture;
                }
            }

            for (int i = 0; i < mControllers.Count; i++)
            {
                bool[] state = mControllers[i].GetState();

                // The first controller in list order that holds Start wins, because of the break.
                // Any index above 2 maps to PlayerIndex.Four.
                if (state[(int)Buttons.Start])
                {
                    mSettings["main_controller"] = i;

                    if (i == 0)
                    {
                        mStartedIndex = PlayerIndex.One;
                    }
                    else if (i == 1)
                    {
                        mStartedIndex = PlayerIndex.Two;
                    }
                    else if (i == 2)
                    {
                        mStartedIndex = PlayerIndex.Three;
                    }
                    else
                    {
                        mStartedIndex = PlayerIndex.Four;
                    }
                   
                    Console.WriteLine("Main Controller is " + i + ".");
                    mStarted = true;

                    break;
                }
            }

            // Recomputed from scratch every frame, so a gamer who signs out clears the match.
            mMatched = false;
            if(mStarted)
            {
                for(int i = 0; i < Gamer.SignedInGamers.Count; i++)
                {
                    PlayerIndex mCheck = Gamer.SignedInGamers[i].PlayerIndex;

                    if (mCheck == mStartedIndex)
                    {
                        mMatched = true;
                        mGamerID = i;
                        break;
                    }
                }
            }

            // Asks for one sign-in pane and does not require online profiles. The Guide.IsVisible
            // check stops the Guide being reopened while it is still showing.
            if (mStarted && mXBox && !mMatched && !Guide.IsVisible)
            {
                Guide.ShowSignIn(1, false);
            }

            if(!mXBox && mStarted)
            {
                mResources.GetSoundEffect(mSoundSelect).Play();

                if (Guide.IsTrialMode)
                {
                    mNewScreen = "trial_menu_screen";
                }
                else
                {
                    mNewScreen = "main_menu_screen";
                }
            }

            // Scale pulses between 0.95 and 1.05, with a period of about 126 frames (2π/0.05).
            mStartScale = (float)(Math.Sin(mLifeTimer * 0.05f) / 20f) + 1f;
            mLifeTimer += 1f;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            Vector2 mHalf = new Vector2(mStartBox.Width, mStartBox.Height) / 2f;
            Vector2 mTitleHalf = new Vector2(mTitle.Width, mTitle.Height) / 2f;

            Vector2 mBackgroundHalf = new Vector2(mBackground.Width, mBackground.Height) / 2f;

            // The same ±0.01 background drift that the other menu screens use, driven by this
            // screen's mLifeTimer.
            float mBackX = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float mBackY = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            mBackX += 0.5f;
            mBackY += 0.5f;

            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f), Color.White, 0, mBackgroundHalf, Vector2.One, SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mBackX, mBackY), new Color(255, 255, 255, 64), 0, mBackgroundHalf, new Vector2(1.1f), SpriteEffects.None);

            // The title sits at the centre at half scale. The start box sits three quarters of the
            // way down the screen and uses the pulsing scale.
            mCamera.DrawUI(mSpriteBatch, mTitle, new Vector2(0.5f, 0.5f), Color.White, 0f, mTitleHalf, new Vector2(0.5f), SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mStartBox, new Vector2(0.5f, 0.75f), Color.White, 0f, mHalf, new Vector2(mStartScale), SpriteEffects.None);
            mSpriteBatch.End();
        }
    }
}
