/*
 * Runs the single-player character pick: the main controller's player joins automatically, cycles
 * through four animal portraits with Left and Right, and confirms with Jump. Once every joined
 * slot is confirmed, Update writes the chosen portrait into the shared settings and names the next
 * screen through mNewScreen, while Back or Shoot returns to an earlier menu chosen by game_mode.
 * Draw reads the same per-slot arrays to show the player box, a portrait that slides and fades
 * through SwitchProfileMovie, and a drifting background. Initalize must run before Update or Draw,
 * since it allocates the joined and selected arrays.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using KittyRun.Engine;


namespace KittyRun
{
    class SinglePlayerSelectionScreen : PetsMenuScreen
    {
        /// <summary>
        /// Draw reads GetScalar(0) as the portrait's vertical offset in screen fractions and
        /// GetScalar(1) as its opacity from 0 to 1; the ranges set here, up to 0.06 and 0 to 1, fit
        /// those uses.
        /// </summary>
        private class SwitchProfileMovie : Movie
        {
            public SwitchProfileMovie() : base(46)
            {
                AddScalar(-0.06f, 0.0f, 0, 20, 2, 0);
                AddScalar(0.0f, 1.0f, 0, 20, 2, 1);
                AddFunction("stop", 20, 0);
                AddScalar(0.06f, 0.0f, 21, 45, 2, 0);
                AddScalar(0.0f, 1.0f, 21, 45, 2, 1);
            }
        }
        /// <summary>
        /// Positions are fractions of the display; Draw puts the box at entry 0 and each portrait
        /// at its slot's entry, and only slot 0 is drawn, so both sit at the centre.
        /// </summary>
        Vector2[] mBoxPositions = new Vector2[4] {new Vector2(0.50f, 0.50f),
                                                  new Vector2(0.40f, 0.50f),
                                                  new Vector2(0.60f, 0.50f),
                                                  new Vector2(0.80f, 0.50f) };
        Texture2D[] mPlayerBoxes = new Texture2D[4];
        /// <summary>
        /// Index 0 is the sign-in picture and 1 to 4 the selectable animals; a slot's portrait
        /// index picks from here.
        /// </summary>
        Texture2D[] mPortrait = new Texture2D[5];
        Texture2D mBackground;
        int mLifeTimer;
        int mLifeTimer2;
        /// <summary>
        /// Per-slot flags: joined means a player occupies the slot, selected means that player
        /// confirmed a portrait.
        /// </summary>
        bool[] mPlayersJoined;
        bool[] mPlayersSelected;
        int[] mCurrentPortrait = new int[4];
        SwitchProfileMovie[] mSwitchMovie;

        public SinglePlayerSelectionScreen()
        {
            mSwitchMovie = new SwitchProfileMovie[4];

            for (int i = 0; i < 4; i++)
                mSwitchMovie[i] = new SwitchProfileMovie();
        }

        /// <summary>
        /// Recreates the arrays so each visit starts with nobody joined, nothing selected and every
        /// slot on portrait 0; the movies are not reset.
        /// </summary>
        public override void Initalize(Dictionary<string, int> mSettings)
        {
            mPlayersJoined = new bool[8];
            mCurrentPortrait = new int[4];
            mPlayersSelected = new bool[4];
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mPlayerBoxes[0] = mResources.GetTexture("menu_box_player1");
            mPlayerBoxes[1] = mResources.GetTexture("menu_box_player2");
            mPlayerBoxes[2] = mResources.GetTexture("menu_box_player3");
            mPlayerBoxes[3] = mResources.GetTexture("menu_box_player4");

            mPortrait[0] = mResources.GetTexture("menu_portrait_sign_in");
            mPortrait[1] = mResources.GetTexture("menu_portrait_cat");
            mPortrait[2] = mResources.GetTexture("menu_portrait_dog");
            mPortrait[3] = mResources.GetTexture("menu_portrait_rabbit");
            mPortrait[4] = mResources.GetTexture("menu_portrait_lizard");

            mBackground = mResources.GetTexture("menu_background_3");
            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
        {
            int mControllerID = 0;
            mNewScreen = "";
            // If main_controller is missing, controller 0 is used.
            mSettings.TryGetValue("main_controller", out mControllerID);

            bool[] mLastState = mControllers[mControllerID].GetLastState();
            bool[] mState = mControllers[mControllerID].GetState();

            // On the first update player 1 joins on the cat portrait and the switch animation
            // starts.
            if (!mPlayersJoined[0])
            {
                mPlayersJoined[0] = true;
                mCurrentPortrait[0] = 1;
                mSwitchMovie[0].Play(0);
            }
            else
            {
                if (!mPlayersSelected[0])
                {
                    // A press counts only on the frame it goes down, so holding a direction moves
                    // one step; Right wins when both are held.
                    if (mState[(int)Buttons.Right])
                    {
                        if (!mLastState[(int)Buttons.Right])
                        {
                            mLifeTimer = 0;
                            mCurrentPortrait[0]++;
                            mSwitchMovie[0].Play(0);
                            mResources.GetSoundEffect(mSoundClick).Play();
                        }
                    }
                    else if (mState[(int)Buttons.Left])
                    {
                        if (!mLastState[(int)Buttons.Left])
                        {
                            mLifeTimer = 0;
                            mCurrentPortrait[0]--;
                            mSwitchMovie[0].Play(0);
                            mResources.GetSoundEffect(mSoundClick).Play();
                        }
                    }
                    // Wraps within 1 to 4 so the sign-in picture is never chosen: Right from 4
                    // gives 5, then 1.
                    if (mCurrentPortrait[0] < 1)
                        mCurrentPortrait[0] = 4;
                    if (mCurrentPortrait[0] > 4)
                        mCurrentPortrait[0] = 1;

                    // Jump is true only on the frame its button goes down (ControlManager), so a
                    // Jump held from the level select does not confirm.
                    if (mState[(int)Buttons.Jump])
                     {
                         mResources.GetSoundEffect(mSoundSelect).Play();
                         mPlayersSelected[0] = true;
                     }
                }
            }

            int mPlayersLoggedIn = 0;
            int mPlayersReady = 0;
            // Counts joined and confirmed players and advances every slot's animation by one frame
            // per update.
            for (int i = 0; i < 4; i++)
            {
                if (mPlayersJoined[i]) mPlayersLoggedIn++;
                if (mPlayersSelected[i]) mPlayersReady++;

                mSwitchMovie[i].Update(1);
            }



            // Starts only when at least one player joined and all joined players confirmed, which
            // here is the update that confirms player 1.
            if (mPlayersLoggedIn > 0 && mPlayersLoggedIn == mPlayersReady)
            {
                mResources.GetSoundEffect(mSoundSelect).Play();
                //The locations for the players
                for (int i = 0; i < 1; i++)
                {
                    // Stored as portrait minus one, so cat gives 0 and lizard 3; -1 marks a slot
                    // with no confirmed player.
                    mSettings["player_" + (i + 1).ToString()] = -1;
                    if (mPlayersSelected[i] && mPlayersJoined[i])
                        mSettings["player_" + (i + 1).ToString()] = mCurrentPortrait[i] - 1;
                }

                // The indexer requires game_mode to exist; mode 2 also starts from level 0, and
                // other modes leave mNewScreen empty.
                int mGameMode = mSettings["game_mode"];
                switch (mGameMode)
                {
                    case 1:
                        mNewScreen = "start_game";
                        break;
                    case 2:
                        mSettings["level"] = 0;
                        mNewScreen = "start_game";
                        break;
                }
                Console.WriteLine("Begin Game");
            }
            bool[] values = mControllers[mControllerID].GetState();
            // Checked after the start logic, so a Back or Shoot in the same update replaces
            // start_game with the earlier menu.
            if (values[(int)Buttons.Back] || values[(int)Buttons.Shoot])
            {
                mResources.GetSoundEffect(mSoundBack).Play();

                int mMode = mSettings["game_mode"];
                if (mMode == 1)
                    mNewScreen = "level_select_screen";
                else
                    mNewScreen = "game_mode_screen";
            }
            mLifeTimer2++;
            mLifeTimer++;

        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);

            Vector2 mOrigin = new Vector2(mPlayerBoxes[0].Width, mPlayerBoxes[0].Height) / 2.0f;
            Vector2 mSponsorOrigin = new Vector2(mBackground.Width, mBackground.Height) / 2.0f;

            // mLifeTimer2 drives a small drift of up to 0.01 around the centre, at different rates
            // on each axis; at 0 it gives (0.5, 0.51).
            float x = (float)Math.Sin(mLifeTimer2 * 0.03f) * 0.01f;
            float y = (float)Math.Cos(mLifeTimer2 * 0.043f) * 0.01f;
            x += 0.5f;
            y += 0.5f;



            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f), Color.White, 0.0f, mSponsorOrigin, new Vector2(1.0f), SpriteEffects.None);
            // A faint copy at alpha 64, scaled 1.1, drawn over the still background to give a slow
            // shimmering motion.
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(x, y), new Color(255, 255, 255, 64), 0.0f, mSponsorOrigin, new Vector2(1.1f), SpriteEffects.None);
            mSpriteBatch.End();

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            for (int i = 0; i < 1; i++)
            {
                mCamera.DrawUI(mSpriteBatch, mPlayerBoxes[i], mBoxPositions[0], Color.White, 0.0f, mOrigin, new Vector2(0.65f), SpriteEffects.None);

                int id = mCurrentPortrait[i];
                Vector2 mPortraitOrigin = new Vector2(mPortrait[id].Width, mPortrait[id].Height) / 2.0f;

                float mYOffset = 0.0f;
                byte mAlpha = 0x00;
                // Joined slots take their slide and fade from the movie; unjoined ones are fully
                // opaque with no offset.
                if (mPlayersJoined[i])
                {
                    mYOffset = mSwitchMovie[i].GetScalar(0);
                    mAlpha = (byte)(255.0f * mSwitchMovie[i].GetScalar(1));
                }
                else
                {
                    mYOffset = 0.0f;
                    mAlpha = 0xFF;
                }


                Color mColor = new Color((byte)255, (byte)255, (byte)255, mAlpha);
                // A portrait another player already confirmed is shown at a third of the opacity;
                // this player's own confirmed pick turns grey.
                if (CheckPortraitSelected(mCurrentPortrait[i], i))
                    mColor = new Color((byte)255, (byte)255, (byte)255, (byte)(mAlpha / 3));
                else if (mPlayersSelected[i])
                    mColor = new Color((byte)128, (byte)128, (byte)128, mAlpha);

                // Portrait 0, the sign-in picture, is never drawn; the portrait sits 0.028 of the
                // display above the slot position plus the movie offset.
                if (id != 0)
                    mCamera.DrawUI(mSpriteBatch, mPortrait[id], mBoxPositions[i] + new Vector2(0.0f, -0.028f + mYOffset), mColor, 0.0f, mPortraitOrigin, new Vector2(0.65f), SpriteEffects.None);
            }
            // The signed-in gamer's picture is anchored by its top-left corner near the top-right
            // of the screen.
            if (MenuScreen.gamer != null)
                mCamera.DrawUI(mSpriteBatch, MenuScreen.mGamerProfile.GamerPicture, new Vector2(0.85f, 0.1f), Color.White, 0.0f, Vector2.Zero, new Vector2(0.5f), SpriteEffects.None);

            mSpriteBatch.End();
        }

        /// <summary>
        /// True when any other slot has confirmed the same portrait index; the slot's own choice is
        /// skipped.
        /// </summary>
        bool CheckPortraitSelected(int id, int playerid)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == playerid)
                    continue;
                if (mPlayersSelected[i] && mCurrentPortrait[i] == id)
                    return true;
            }

            return false;
        }
    }
}
