/*
 * A multiplayer character-select screen. Each controller joins with Start, cycles character
 * portraits 1–4 with Up and Down, and locks a portrait with Jump if no other locked player has it.
 * Shoot leaves the screen, unlocks a locked portrait, or removes the player. When every joined
 * player has locked, each slot's choice is written to the settings as portrait minus 1, game_mode
 * is set, and "start_game" is returned. Each slot has a SwitchProfileMovie, advanced one frame per
 * Update, which Draw reads for the portrait's slide offset and fade. Initalize must run before
 * Update because it allocates the per-player flag arrays.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;

namespace KittyRun
{
    class PlayerSelectionScreen : PetsMenuScreen
    {
        /// <summary>
        /// Indexed by controller number. Initalize allocates 8 entries for joined but only 4 for
        /// selected.
        /// </summary>
        bool[] mPlayersJoined;
        bool[] mPlayersSelected;
        Vector2[] mBoxPositions = new Vector2[4];
        Texture2D[] mPlayerBoxes = new Texture2D[4];
        /// <summary>
        /// Slot 0 is the sign-in image shown for an empty seat. Slots 1–4 are the selectable
        /// characters.
        /// </summary>
        Texture2D[] mPortrait = new Texture2D[5];

        /// <summary>
        /// 0 means not joined and 1–4 is the portrait on show. The value written to the settings is
        /// one lower.
        /// </summary>
        int[] mCurrentPortrait = new int[4];

        bool[] mMainButtons;
        bool[] mLastMainButtons;

        Texture2D mBackground;

        /// <summary>
        /// mLifeTimer is reset to 0 on every portrait change. mLifeTimer2 only increases and drives
        /// the background wobble in Draw.
        /// </summary>
        int mLifeTimer = 0;
        int mLifeTimer2 = 0;


        SwitchProfileMovie[] mSwitchMovie;

        public PlayerSelectionScreen()
        {
            mSwitchMovie = new SwitchProfileMovie[4];

            for(int i = 0; i < 4; i++)
            {
                 mSwitchMovie[i] = new SwitchProfileMovie();
            }
        }

        public override void Initalize(Dictionary<string, int> mSettings)
        {
            mBoxPositions[0] = new Vector2(0.2f, 0.5f);
            mBoxPositions[1] = new Vector2(0.4f, 0.5f);
            mBoxPositions[2] = new Vector2(0.6f, 0.5f);
            mBoxPositions[3] = new Vector2(0.8f, 0.5f);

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
            mNewScreen = "";

            int mMainController;
            // If "main_controller" is missing, TryGetValue leaves 0, so controller 0 acts as the
            // main controller.
            mSettings.TryGetValue("main_controller", out mMainController);

            // Last and current states are kept so presses can be detected on the frame a button
            // goes down.
            mLastMainButtons = mControllers[mMainController].GetLastState();
            mMainButtons = mControllers[mMainController].GetState();

            // Back is checked on the held state, so it fires on every frame it is down.
            if (mMainButtons[(int)Buttons.Back])
            {
                mResources.GetSoundEffect(mSoundBack).Play();
                mNewScreen = "multi_level_select_screen";
            }

            // Before joining, the main controller's Shoot leaves the screen; after joining, the
            // same button only removes that player.
            if(!mPlayersJoined[mMainController])
            {
                if (mMainButtons[(int)Buttons.Shoot] && !mLastMainButtons[(int)Buttons.Shoot])
                {
                    mResources.GetSoundEffect(mSoundBack).Play();
                    mNewScreen = "multi_level_select_screen";
                }
            }

            for (int i = 0; i < mControllers.Count; i++)
            {
                bool[] mLast = mControllers[i].GetLastState();
                bool[] mState = mControllers[i].GetState();

                // Start joins on the held state. The slot opens on portrait 1 and the movie
                // restarts from frame 0 to slide it in.
                if (!mPlayersJoined[i] && mState[(int)Buttons.Start])
                {
                    mResources.GetSoundEffect(mSoundSelect).Play();

                    Console.WriteLine("Player " + i + " joined.");
                    mPlayersJoined[i] = true;
                    mCurrentPortrait[i] = 1;
                    mSwitchMovie[i].Play(0);
                }
                else if(mPlayersJoined[i])
                {
                    if(!mPlayersSelected[i])
                    {
                        // Edge-triggered, so a held Down or Up moves only one portrait.
                        if (mState[(int)Buttons.Down] && !mLast[(int)Buttons.Down])
                        {
                            mLifeTimer = 0;
                            mCurrentPortrait[i]++;
                            mSwitchMovie[i].Play(0);
                            mResources.GetSoundEffect(mSoundClick).Play();
                        }
                        else if (mState[(int)Buttons.Up] && !mLast[(int)Buttons.Up])
                        {
                            mLifeTimer = 0;
                            mCurrentPortrait[i]--;

                            mSwitchMovie[i].Play(0);
                            mResources.GetSoundEffect(mSoundClick).Play();
                        }

                        // Wraps both ways. Up from 1 gives 0, which becomes 4; Down from 4 gives
                        // 5, which becomes 1.
                        if (mCurrentPortrait[i] < 1) mCurrentPortrait[i] = 4;
                        if (mCurrentPortrait[i] > 4) mCurrentPortrait[i] = 1;

                        // Jump locks on the held state, but only when no other locked player
                        // already owns this portrait.
                        if(!CheckPortraitSelected(mCurrentPortrait[i], i))
                        {
                            if(mState[(int)Buttons.Jump])
                            {
                                mPlayersSelected[i] = true;
                            }
                        }

                        // Needs a fresh press, so the Shoot that just unlocked a portrait cannot
                        // also remove the player on the next frame while it is still held.
                        // Portrait 0 then shows the sign-in image again.
                        if(mState[(int)Buttons.Shoot] && !mLast[(int)Buttons.Shoot])
                        {
                            mResources.GetSoundEffect(mSoundSelect).Play();

                            Console.WriteLine("Player " + i + " left.");
                            mPlayersJoined[i] = false;
                            mCurrentPortrait[i] = 0;
                        }
                    }
                    else
                    {
                        // A locked player's held Shoot unlocks the portrait. It falls into this
                        // else branch, so it never also removes the player in the same frame.
                        if(mState[(int)Buttons.Shoot])
                        {
                            mResources.GetSoundEffect(mSoundBack).Play();
                            mPlayersSelected[i] = false;
                        }
                    }
                }
            }

            int mPlayersJoinedCount = 0;
            int mPlayersSelectedCount = 0;

            // Counts only the first four slots. Every slot's movie advances by one frame each
            // Update, whether or not it is joined.
            for (int i = 0; i < 4; i++)
            {
                if (mPlayersJoined[i])
                {
                    mPlayersJoinedCount++;
                }

                if (mPlayersSelected[i])
                {
                    mPlayersSelectedCount++;
                }

                mSwitchMovie[i].Update(1);
            }

            // At least one player must have joined, and every joined player must be locked. For
            // example, slots 0 and 2 joined and both locked gives 2 == 2, so the game starts.
            if (mPlayersJoinedCount > 0 && mPlayersJoinedCount == mPlayersSelectedCount)
            {
                // All four entries are cleared to -1 first, so seats nobody took do not keep a
                // choice from an earlier run.
                mSettings["player_1"] = -1;
                mSettings["player_2"] = -1;
                mSettings["player_3"] = -1;
                mSettings["player_4"] = -1;

                for (int i = 0; i < 4; i++)
                {
                    if(mPlayersSelected[i] && mPlayersJoined[i])
                    {
                        // Slot index 2 on portrait 2 writes "player_3" = 1.
                        mSettings["player_" + (i + 1)] = mCurrentPortrait[i] - 1;
                    }
                }

                mResources.GetSoundEffect(mSoundSelect).Play();

                mSettings["game_mode"] = (int)GameMode.Normal;
                mNewScreen = "start_game";
                Console.WriteLine("Begin Game");
            }

            mLifeTimer2 += 1;
            mLifeTimer += 1;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            mSpriteBatch.GraphicsDevice.Clear(Color.White);
            Vector2 mPlayerBoxHalf = new Vector2(mPlayerBoxes[0].Width, mPlayerBoxes[0].Height) / 2f;
            Vector2 mBackgroundHalf = new Vector2(mBackground.Width, mBackground.Height) / 2f;

            // The overlay drifts within ±0.01 of the centre. Period is about 209 frames on X
            // (2π/0.03) and 146 frames on Y (2π/0.043).
            float mBackX = (float)Math.Sin(mLifeTimer2 * 0.03f) * 0.01f;
            float mBackY = (float)Math.Cos(mLifeTimer2 * 0.043f) * 0.01f;
            mBackX += 0.5f;
            mBackY += 0.5f;

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f), Color.White, 0, mBackgroundHalf, Vector2.One, SpriteEffects.None);
            // A second copy of the background at 64/255 alpha and scale 1.1, drawn over the first.
            mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(mBackX, mBackY), new Color(255,255,255,64), 0, mBackgroundHalf, new Vector2(1.1f), SpriteEffects.None);
            mSpriteBatch.End();

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            
            for (int i = 0; i < 4; i++)
            {
                mCamera.DrawUI(mSpriteBatch, mPlayerBoxes[i], mBoxPositions[i], Color.White, 0, mPlayerBoxHalf, new Vector2(0.65f), SpriteEffects.None);

                int mPortraitID = mCurrentPortrait[i];

                // Each portrait uses its own texture's half-size as its origin, so portraits of
                // different sizes still centre on the box.
                Vector2 mPortraitHalf = new Vector2(mPortrait[mPortraitID].Width, mPortrait[mPortraitID].Height) / 2f;

                float mPortraitMove = 0f;
                byte mPortraitAlpha = 0;

                if(mPlayersJoined[i])
                {
                    // Track 0 of the movie is the vertical offset, and track 1 scales alpha from 0
                    // to 255.
                    mPortraitMove = mSwitchMovie[i].GetScalar(0);
                    mPortraitAlpha = (byte)(255 * mSwitchMovie[i].GetScalar(1));
                }
                else
                {
                    // An empty seat shows the sign-in portrait at full opacity with no slide.
                    mPortraitMove = 0f;
                    mPortraitAlpha = 255;
                }

                Color mPortraitColor = new Color((byte)255, (byte)255, (byte)255, mPortraitAlpha);

                // A portrait locked by another player is shown at one third of its alpha. This
                // slot's own locked portrait is shown greyed at 128.
                if (CheckPortraitSelected(mCurrentPortrait[i], i))
                {
                    mPortraitColor = new Color((byte)255, (byte)255, (byte)255, (byte)(mPortraitAlpha / 3));
                }
                else if(mPlayersSelected[i])
                {
                    mPortraitColor = new Color((byte)128, (byte)128, (byte)128, mPortraitAlpha);
                }

                // The -0.028 raises the portrait above the box centre before the movie offset is
                // added.
                mCamera.DrawUI(mSpriteBatch, mPortrait[mPortraitID], mBoxPositions[i] + new Vector2(0f, -0.028f + mPortraitMove), mPortraitColor, 0, mPortraitHalf, new Vector2(0.65f), SpriteEffects.None);
            }

            // gamer and mGamerProfile come from the base screen. The profile picture is drawn in
            // the top-right corner.
            if (gamer != null)
            {
                mCamera.DrawUI(mSpriteBatch, mGamerProfile.GamerPicture, new Vector2(0.85f, 0.10f), Color.White, 0, new Vector2(0), new Vector2(0.5f), SpriteEffects.None);
            }

            mSpriteBatch.End();
        }

        /// <summary>
        /// Returns true when any other slot has locked portrait id. The caller's own slot is
        /// skipped, so a player's own lock never blocks or dims itself.
        /// </summary>
        bool CheckPortraitSelected(int id, int playerid)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i != playerid && mPlayersSelected[i] && mCurrentPortrait[i] == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A 46-frame movie with tracks 0 and 1. The first segment covers frames 0–20 and ends at a
        /// "stop" function on frame 20; a second segment covers frames 21–45. Play(0) in Update
        /// starts the first segment.
        /// </summary>
        private class SwitchProfileMovie : Movie
        {
            public SwitchProfileMovie()
                : base(46)
            {
                this.AddScalar(-0.06f, 0f, 0, 20, 2f, 0);
                this.AddScalar(0f, 1f, 0, 20, 2f, 1);

                this.AddFunction("stop", 20, 0);

                this.AddScalar(0.06f, 0f, 21, 45, 2f, 0);
                this.AddScalar(0f, 1f, 21, 45, 2f, 1);
            }
        }
    }
}
