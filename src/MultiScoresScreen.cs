/*
 * A results screen for a multiplayer round. Initalize sorts the list returned by GameLogic.Players
 * by descending score. Draw stacks one row per player, centred vertically, over a background with
 * a gently drifting overlay. Each row shows the profile's hub image and score, with a winner box
 * for anyone matching the top score and a loser box otherwise. Jump or Shoot on the main
 * controller returns to "game_mode_screen".
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using KittyRun.Engine;

namespace KittyRun
{
    class MultiScoresScreen : PetsMenuScreen
    {
        int mLifeTimer;
        bool[] mButtons;
        bool[] mLastButtons;

        List<PlayerPawn> mPlayers;

        Texture2D[] mPlayerHubs;
        Texture2D mWinner;
        Texture2D mLoser;

        Texture2D mBackground0;
        Texture2D mBackground1;

        public MultiScoresScreen()
        {
            // Four hub images, indexed by a player's Profile, so Profile must be 0 to 3.
            mPlayerHubs = new Texture2D[4];
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mPlayerHubs[0] = mResources.GetTexture("hud_hub_kitty");
            mPlayerHubs[1] = mResources.GetTexture("hud_hub_dog");
            mPlayerHubs[2] = mResources.GetTexture("hud_hub_rabbit");
            mPlayerHubs[3] = mResources.GetTexture("hud_hub_lizard");

            mWinner = mResources.GetTexture("menu_box_winner");
            mLoser = mResources.GetTexture("menu_box_loser");

            mBackground0 = mResources.GetTexture("menu_background_1");
            mBackground1 = mResources.GetTexture("menu_background_2");
            
            base.GetResources(mResources);
        }

        /// <summary>
        /// Orders by descending score. List.Sort is not stable, so the order of tied players is not
        /// fixed.
        /// </summary>
        static int PlayerComparison(PlayerPawn a, PlayerPawn b)
        {
            if (a.Score > b.Score)
            {
                return -1;
            }
            else if (a.Score < b.Score)
            {
                return 1;
            }
            return 0;
        }

        public override void Initalize(Dictionary<String, int> mSettings)
        {
            mLifeTimer = 0;
            AudioManager.SetSong(0);
            mPlayers = GameLogic.Players;
            // Sorting here puts the highest score at index 0, which Draw reads as the top score.
            mPlayers.Sort(PlayerComparison);

            base.Initalize(mSettings);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<String, int> mSettings, ResourceLibrary mResources, out String mNewScreen)
        {
            mNewScreen = "";

            int index;
            // If "main_controller" is missing, TryGetValue leaves index at 0.
            mSettings.TryGetValue("main_controller", out index);
            bool[] mButtons = mControllers[index].GetState();

            // Jump and Shoot both return to the game mode screen.
            if (mButtons[(int)Buttons.Jump] || mButtons[(int)Buttons.Shoot])
            {
                mNewScreen = "game_mode_screen";
            }

            // The counter drives the overlay drift in Draw.
            mLifeTimer++;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            int count = mPlayers.Count;
            float mDisSep = 0.2F;
            
            mSpriteBatch.GraphicsDevice.Clear(Color.Ivory);
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            
            Vector2 mBackgroundCenter = new Vector2(mBackground0.Width, mBackground0.Height) * 0.5f;

            

            // The overlay position wobbles within 0.01 of the screen centre (0.5, 0.5), using
            // different rates on each axis.
            float x = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float y = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            x += 0.5f;
            y += 0.5f;

            mCamera.DrawUI(mSpriteBatch, mBackground0, new Vector2(0.5f), Color.Violet,
                                   0.0f, mBackgroundCenter, new Vector2(1.00f), SpriteEffects.None);

            mCamera.DrawUI(mSpriteBatch, mBackground1, new Vector2(x, y), new Color(255, 255, 255, 64),
                                   0.0f, mBackgroundCenter, new Vector2(1.10f), SpriteEffects.None);

            // Draw needs at least one player. When the top score is 0 it becomes 1, so no player
            // matches and every row is drawn as a loser.
            int mMaxScore = mPlayers[0].Score;
            if (mMaxScore == 0)
            {
                mMaxScore = 1;
            }

            for (int i = 0; i < count; i++)
            {
                // Centres the rows around 0.5 with a gap of 0.2. With four players, basis = 0.5 -
                // 0.3 = 0.2, so the rows sit at 0.2, 0.4, 0.6 and 0.8; a single player sits at
                // 0.5.
                float basis = 0.50f - ((mDisSep * (count - 1)) / 2.0f);
                float s = (mDisSep * i) + basis;
                int index = mPlayers[i].Profile;
                Vector2 mPosition = new Vector2(0.25f, s);
                // Subtracting 150 from the width moves the hub's origin left of its true centre.
                Vector2 mCenter = new Vector2(mPlayerHubs[index].Width - 150, mPlayerHubs[index].Height) * 0.5f;
                Vector2 mWinCenter = new Vector2(mWinner.Width, mWinner.Height) * 0.5f;
                Vector2 mLoseCenter = new Vector2(mLoser.Width, mLoser.Height) * 0.5f;

                // Every player tied with the top score gets the winner layout: the hub at scale
                // 0.6, large digits, and the winner box.
                if (mPlayers[i].Score == mMaxScore)
                {
                    mCamera.DrawUI(mSpriteBatch, mPlayerHubs[index], mPosition, Color.White,
                                   0.0f, mCenter, new Vector2(0.75f) * 0.8f, SpriteEffects.None);

                    // Draw Score.
                    float mOffset = 0.052f;

                    mCamera.DrawDigits(mSpriteBatch, mPlayers[i].Score, 
                       GameLogic.mDigitSet, mPosition + new Vector2(mOffset, 0.012f) * 1.2f, 0.075f, 0.60f, Color.White);

                    mCamera.DrawUI(mSpriteBatch, mWinner, mPosition + new Vector2(0.40f, -0.02f), Color.White,
                                   0.0f, mWinCenter, new Vector2(0.6f), SpriteEffects.None);
                }
                else
                {
                    mCamera.DrawUI(mSpriteBatch, mPlayerHubs[index], mPosition, Color.White,
                                   0.0f, mCenter, new Vector2(0.5f), SpriteEffects.None);

                    // Draw Score.
                    float mOffset = 0.050f;

                    mCamera.DrawDigits(mSpriteBatch, mPlayers[i].Score, 
                        GameLogic.mDigitSet, mPosition + new Vector2(mOffset, 0.012f), 0.075f, 0.30f, Color.White);

                    mCamera.DrawUI(mSpriteBatch, mLoser, mPosition + new Vector2(0.40f, 0.00f), Color.White,
                                   0.0f, mLoseCenter, new Vector2(0.5f), SpriteEffects.None);
                }
            }

            // Shows the signed-in gamer's picture near the top right when MenuScreen.gamer is set.
            if (MenuScreen.gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, MenuScreen.mGamerProfile.GamerPicture, new Vector2(0.85f, 0.100f), Color.White,
                    0.0f, new Vector2(), new Vector2(0.50f), SpriteEffects.None);
            }
            
            mSpriteBatch.End();
        }
    }
}
