/*
 * Single-player result screen. On Initalize it submits the first player's rounded timer to the
 * current level's score board, under the gamer tag or a fixed name, and records whether this was a
 * new high score. The first Update after a new high score calls ScoreBoardManager.FileIO to save
 * once. Jump or Back then leads to high_scores_screen after a new high score, or to
 * game_mode_screen otherwise. Draw shows the time as minutes, seconds and milliseconds beside the
 * first player's hub. Initalize must run before Draw, which reads mPlayers.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using KittyRun.Engine;

namespace KittyRun {
    class SingleScoresScreen : PetsMenuScreen {
        float mLifeTimer = 0;

        bool[] mButtons;
        bool[] mLastButtons;

        List<PlayerPawn> mPlayers;

        Texture2D[] mPlayerHubs;
        Texture2D mBackground;
        Texture2D mTimeText;

        bool mNewHighScore;
        bool mSaved;

        public SingleScoresScreen() {
            // Four hubs indexed by a player's Profile, so Draw needs Profile in 0..3.
            mPlayerHubs = new Texture2D[4];
        }

        public override void GetResources(ResourceLibrary mResources) {
            mTimeText = mResources.GetTexture("time_text");
            mBackground = mResources.GetTexture("menu_background_3");
            mPlayerHubs[0] = mResources.GetTexture("hud_hub_kitty");
            mPlayerHubs[1] = mResources.GetTexture("hud_hub_dog");
            mPlayerHubs[2] = mResources.GetTexture("hud_hub_rabbit");
            mPlayerHubs[3] = mResources.GetTexture("hud_hub_lizard");

            base.GetResources(mResources);
        }

        public override void Initalize(Dictionary<string, int> mSettings) {
            mLifeTimer = 0;

            AudioManager.SetSong(0);
            mPlayers = GameLogic.Players;

            mSaved = false;
            // The board is picked by the level setting; the indexer throws if it is missing.
            ScoreBoard mBoard = ScoreBoardManager.mScoreBoards[mSettings["level"]];

            if (MenuScreen.gamer != null) {
                // The timer is rounded to a whole number before it is stored, e.g. 83456.6 becomes
                // 83457. Draw reads the same timer as milliseconds.
                mNewHighScore = mBoard.AddScore(MenuScreen.gamer.Gamertag, (int)Math.Round(mPlayers[0].Timer));
            }
            else {
                mNewHighScore = mBoard.AddScore("TERMINATOR", (int)Math.Round(mPlayers[0].Timer));
            }

            base.Initalize(mSettings);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen) {
            mNewScreen = "";

            int mInputSource;
            // A missing main_controller setting leaves the source at 0.
            mSettings.TryGetValue("main_controller", out mInputSource);
            bool[] mButtons = mControllers[mInputSource].GetState();

            // mSaved limits the save to once per Initalize, however many frames follow.
            if (mNewHighScore && !mSaved) {
                ScoreBoardManager.FileIO("save", mSettings);
                mSaved = true;
            }
            // Jump is a press (ControlManager) and Back a held state, so a Back still held when
            // the screen opens leaves at once on the first update.
            if (mButtons[(int)Buttons.Jump] ||
               mButtons[(int)Buttons.Back]) {

                if (!mNewHighScore) {
                    mNewScreen = "game_mode_screen";
                }
                else {
                    mNewScreen = "high_scores_screen";
                }
            }

            mLifeTimer++;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources) {
            int mPlayerCount = mPlayers.Count;

            mSpriteBatch.GraphicsDevice.Clear(Color.Violet);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            Vector2 mOriginLarge = new Vector2(mBackground.Width, mBackground.Height) / 2.0f;
            float mXOffset = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float mYOffset = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            mXOffset += 0.5f;
            mYOffset += 0.5f;

            // The background is drawn twice: once violet-tinted and centred, then at 1.1 scale,
            // yellowish and mostly transparent, drifting by up to 0.01.
            mCamera.DrawUI(mSpriteBatch, mBackground,
                new Vector2(0.5f), Color.Violet,
                0.0f, mOriginLarge, new Vector2(1.0f),
                SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground,
                new Vector2(mXOffset, mYOffset),
                new Color((byte)255, (byte)255, (byte)128, (byte)64),
                0.0f, mOriginLarge, new Vector2(1.1f),
                SpriteEffects.None);

            // Only the first player's time and character are shown.
            int mProfile = mPlayers[0].Profile;

            Vector2 mDigitLocation = new Vector2(0.4f, 0.5f);

            // The timer is split into its parts, e.g. 83457 ms gives "01", "23" and "457". Minutes
            // is only the minutes part, so whole hours are dropped.
            TimeSpan mCurrentTimeInput = TimeSpan.FromMilliseconds(mPlayers[0].Timer);
            string M;
            string S;
            string MS = mCurrentTimeInput.Milliseconds.ToString("#000");
            S = mCurrentTimeInput.Seconds.ToString("#00");
            M = mCurrentTimeInput.Minutes.ToString("#00");

            Vector2 mOriginTimeText = new Vector2(mTimeText.Width, mTimeText.Height) / 2.0f;
            mCamera.DrawUI(mSpriteBatch, mTimeText,
                new Vector2(0.5f, 0.33f), Color.White,
                0.0f, mOriginTimeText, new Vector2(1.0f),
                SpriteEffects.None);

            // Subtracting 150 before halving puts the origin 75 texture pixels left of the hub's
            // centre.
            Vector2 mOriginForHub = new Vector2(mPlayerHubs[mProfile].Width - 150, mPlayerHubs[mProfile].Height) / 2.0f;
            mCamera.DrawUI(mSpriteBatch, mPlayerHubs[mProfile],
                mDigitLocation, Color.White,
                0.0f, mOriginForHub, new Vector2(0.5f),
                SpriteEffects.None);

            // The three digit groups sit 0.06 apart, starting 0.05 right of mDigitLocation.
            mCamera.DrawDigits(mSpriteBatch, M, GameLogic.mDigitSet,
                mDigitLocation + new Vector2(0.05f, 0.012f),
                0.075f, 0.3f, Color.White);

            mCamera.DrawDigits(mSpriteBatch, S, GameLogic.mDigitSet,
                mDigitLocation + new Vector2(0.11f, 0.012f),
                0.075f, 0.3f, Color.White);

            mCamera.DrawDigits(mSpriteBatch, MS, GameLogic.mDigitSet,
                mDigitLocation + new Vector2(0.17f, 0.012f),
                0.075f, 0.3f, Color.White);

            // The profile picture is drawn only when a gamer is signed in.
            if (MenuScreen.gamer != null) {
                mCamera.DrawUI(mSpriteBatch, MenuScreen.mGamerProfile.GamerPicture,
                    new Vector2(0.85f, 0.1f), Color.White,
                    0.0f, new Vector2(0, 0), new Vector2(0.5f),
                    SpriteEffects.None);
            }
            mSpriteBatch.End();
        }
    }
}
