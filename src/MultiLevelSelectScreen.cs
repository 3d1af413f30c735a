/*
 * Level selection menu where the player steps left or right through five level icons set on an
 * ellipse. The chosen icon turns white and pulses in size. Jump writes the choice into the shared
 * settings and picks the next screen from the game mode, while Shoot or Back returns to
 * game_mode_screen. Update rebuilds every icon's colour and scale each frame from mCurrentOption,
 * and Draw only reads them. GetResources must run before Draw, which reads the textures' sizes.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using KittyRun.Engine;

namespace KittyRun {
    class MultiLevelSelectScreen : PetsMenuScreen {
        int mSubOption;

        Texture2D mLevel1;
        Texture2D mLevel2;
        Texture2D mLevel3;
        Texture2D mLevel4;
        Texture2D mLevel5;
        Texture2D mScoresBox;

        Effect mColorEffect;

        float mLevel0Scale = 1.0f;
        float mLevel1Scale = 1.0f;
        float mLevel2Scale = 1.0f;
        float mLevel3Scale = 1.0f;
        float mLevel4Scale = 1.0f;
        float mLevel5Scale = 1.0f;

        Color mLevel0Color;
        Color mLevel1Color;
        Color mLevel2Color;
        Color mLevel3Color;
        Color mLevel4Color;
        Color mLevel5Color;

        int mCurrentOption = 0;
        int mLifeTimer = 0;

        bool[] mButtons;
        bool[] mLastButtons;

        Texture2D mBackground0;
        Texture2D mBackground1;

        bool SaveGameOpen = false;

        public MultiLevelSelectScreen() {

        }
        /// <summary>
        /// Every icon starts gray so nothing looks selected before the first Update.
        /// </summary>
        public override void Initalize(Dictionary<string, int> mSettings) {
            mLevel0Color = Color.Gray;
            mLevel1Color = Color.Gray;
            mLevel2Color = Color.Gray;
            mLevel3Color = Color.Gray;
            mLevel4Color = Color.Gray;
            mLevel5Color = Color.Gray;

            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources) {
            mLevel1 = mResources.GetTexture("box_level_jungle1");
            mLevel2 = mResources.GetTexture("box_level_ice1");
            mLevel3 = mResources.GetTexture("box_level_jungle2");
            mLevel4 = mResources.GetTexture("box_level_ice2");
            mLevel5 = mResources.GetTexture("box_level_game");
            mColorEffect = mResources.GetEffect("ColorEffect");
            mBackground0 = mResources.GetTexture("menu_background_3");
            mBackground1 = mResources.GetTexture("menu_background_2");
            mScoresBox = mResources.GetTexture("menu_box_scores");

            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen) {
            // Each frame resets all icons to gray at normal size, so only the one chosen below is
            // highlighted.
            mLevel0Scale = 1.0f;
            mLevel1Scale = 1.0f;
            mLevel2Scale = 1.0f;
            mLevel3Scale = 1.0f;
            mLevel4Scale = 1.0f;
            mLevel5Scale = 1.0f;

            mLevel0Color = Color.Gray;
            mLevel1Color = Color.Gray;
            mLevel2Color = Color.Gray;
            mLevel3Color = Color.Gray;
            mLevel4Color = Color.Gray;
            mLevel5Color = Color.Gray;

            int mInputSource = 0;

            mNewScreen = "";

            // TryGetValue leaves mInputSource at 0 when main_controller is missing, so controller
            // 0 is read.
            mSettings.TryGetValue("main_controller", out mInputSource);
            mLastButtons = mControllers[mInputSource].GetLastState();
            mButtons = mControllers[mInputSource].GetState();

            // Edge test: a direction counts only on the frame it goes down, so holding Left moves
            // one step. Either step resets mSubOption.
            if (mButtons[(int)Buttons.Left] && !mLastButtons[(int)Buttons.Left]) {
                mSubOption = 0;
                mCurrentOption--;
                mResources.GetSoundEffect(mSoundClick).Play();
            }
            else if (mButtons[(int)Buttons.Right] && !mLastButtons[(int)Buttons.Right]) {
                mSubOption = 0;
                mCurrentOption++;
                mResources.GetSoundEffect(mSoundClick).Play();
            }

            // Wraps the option within 0..4: Left from 0 gives 4, and Right from 4 gives 0.
            if (mCurrentOption < 0) {
                mCurrentOption = 0 + 4;
            }
            if (mCurrentOption > 0 + 4) {
                mCurrentOption = 0;
            }
            // Jump is already a press (ControlManager), so a jump still held from the previous
            // screen picks no level.
            if (mButtons[(int)Buttons.Jump]) {
                mResources.GetSoundEffect(mSoundSelect).Play();
                // Both keys get the icon index, e.g. the third icon sets level and score_board to
                // 2.
                mSettings["level"] = mCurrentOption;
                mSettings["score_board"] = mCurrentOption;
                // game_mode must be in the settings, as the indexer throws when a key is missing.
                // In Levels mode the screen stays as it is.
                if (mSettings["game_mode"] == (int)GameMode.Levels) {
                    mNewScreen = "";
                }
                else if (mSettings["game_mode"] == (int)GameMode.TimeTrial) {
                    mNewScreen = "start_game";
                }
                else if (mSettings["game_mode"] == (int)GameMode.Normal) {
                    mNewScreen = "player_select_screen";
                }
            }

            // The selected icon's scale pulses between 1.008 and 1.028, one cycle about every 63
            // updates (2π*10).
            float mLevelScalerRate = 1.018f + (float)(Math.Cos(mLifeTimer / 10.0f) * 0.01f);

            if (mCurrentOption == 0) {
                mLevel0Color = Color.White;
                mLevel0Scale = mLevelScalerRate;
            }
            else if (mCurrentOption == 1) {
                mLevel1Color = Color.White;
                mLevel1Scale = mLevelScalerRate;
            }
            else if (mCurrentOption == 2) {
                mLevel2Color = Color.White;
                mLevel2Scale = mLevelScalerRate;
            }
            else if (mCurrentOption == 3) {
                mLevel3Color = Color.White;
                mLevel3Scale = mLevelScalerRate;
            }
            else if (mCurrentOption == 4) {
                mLevel4Color = Color.White;
                mLevel4Scale = mLevelScalerRate;
            }
            else if (mCurrentOption == 5) {
                mLevel5Color = Color.White;
                mLevel5Scale = mLevelScalerRate;
            }

            mSettings.TryGetValue("main_controller", out mInputSource);
            bool[] mCurrentButtons = mControllers[mInputSource].GetState();

            // Checked after Jump, so if Jump and Back land in the same frame, game_mode_screen
            // overwrites the earlier choice.
            if (mCurrentButtons[(int)Buttons.Shoot] ||
                mCurrentButtons[(int)Buttons.Back]) {
                mResources.GetSoundEffect(mSoundBack).Play();
                mNewScreen = "game_mode_screen";
            }

            // mLifeTimer drives both the icon pulse and the background drift in Draw.
            mLifeTimer++;
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources) {
            Vector2[] mCurrentPawnButtonLocations = new Vector2[5];

            // Icon i sits at angle i*72° on an ellipse of half-widths 0.32 and 0.26 around the
            // screen centre. Icon 0 is at (0.5, 0.24) and icon 1 at about (0.80, 0.42).
            for (int i = 0; i < 5; i++) {
                float mAngle = MathHelper.ToRadians(((float)i / 5) * 360.0f);
                float mButtonXOffset = (float)Math.Sin(mAngle) * 0.32f;
                float mButtonYOffset = (float)Math.Cos(mAngle) * 0.26f;
                mCurrentPawnButtonLocations[i] =
                    new Vector2(0.5f + mButtonXOffset, 0.5f - mButtonYOffset);
            }

            mSpriteBatch.GraphicsDevice.Clear(Color.Cornsilk);

            // The origin is taken from mLevel1 for every icon, so the others are centred only if
            // they share its size.
            Vector2 mOriginSmall = new Vector2(mLevel1.Width, mLevel1.Height) / 2.0f;
            float mDefaultIconScale = 0.5f;

            // Every draw call up to End goes through this one batch.
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            Vector2 mOriginLarge = new Vector2(mBackground0.Width, mBackground0.Height) / 2.0f;
            // The overlay background drifts at most 0.01 from the centre on each axis, at
            // different rates per axis.
            float mXOffset = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
            float mYOffset = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
            mXOffset += 0.5f;
            mYOffset += 0.5f;
            mCamera.DrawUI(mSpriteBatch, mBackground0,
                new Vector2(0.5f), Color.White,
                0.0f, mOriginLarge, new Vector2(1.0f),
                SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mBackground1,
                new Vector2(mXOffset, mYOffset),
                new Color((byte)255, (byte)255, (byte)255, (byte)64),
                0.0f, mOriginLarge, new Vector2(1.1f),
                SpriteEffects.None);

          
            // Option i draws texture mLevel(i+1) with the colour and scale fields numbered i.
            mCamera.DrawUI(mSpriteBatch, mLevel1,
                mCurrentPawnButtonLocations[0], mLevel0Color,
                0.0f, mOriginSmall, new Vector2(mLevel0Scale * mDefaultIconScale),
                SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel2,
                mCurrentPawnButtonLocations[1], mLevel1Color,
                0.0f, mOriginSmall, new Vector2(mLevel1Scale * mDefaultIconScale),
                SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel3,
                mCurrentPawnButtonLocations[2], mLevel2Color,
                0.0f, mOriginSmall, new Vector2(mLevel2Scale * mDefaultIconScale),
                SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel4,
                mCurrentPawnButtonLocations[3], mLevel3Color,
                0.0f, mOriginSmall, new Vector2(mLevel3Scale * mDefaultIconScale),
                SpriteEffects.None);
            mCamera.DrawUI(mSpriteBatch, mLevel5,
                mCurrentPawnButtonLocations[4], mLevel4Color,
                0.0f, mOriginSmall, new Vector2(mLevel4Scale * mDefaultIconScale),
                SpriteEffects.None);

            // The profile picture appears only once a gamer is signed in. It is drawn from its
            // top-left corner near the top right of the screen, at half size.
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
