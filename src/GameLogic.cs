/*
 * Holds the shared state for a game in progress: the player pawns, the HUD textures and the
 * power-up icon animations. It also handles the pause press and draws the per-player HUD.
 * Initalize must run first, because it allocates the player list and both texture arrays that the
 * other methods index into. SetResources registers every texture, animation, effect, render
 * target, font and sound under a string key, and GetResources then fetches the HUD assets back by
 * those same keys into static fields. Update copies the game mode and timer out of the settings
 * dictionary and opens the pause screen when Start is pressed. Draw renders one hub row per player
 * plus a mode-dependent timer, using the timer value the latest Update stored.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using KittyRun.Engine;

namespace KittyRun
{  
    /// <summary>
    /// Abstract and made only of static members, so it is used through the type name and never
    /// instantiated; every method reads and writes the same static fields, so state set by one
    /// call, such as mGameTimer from Update, is seen by every later call such as Draw.
    /// </summary>
    abstract class GameLogic
    {
        #region Access Classes

        /// <summary>
        /// Returns the very List object held in mPlayers, not a copy, so adding or removing through
        /// it changes the list that Draw, SwitchPlayers and ResetPlayers walk; it is null until
        /// Initalize has run.
        /// </summary>
        public static List<PlayerPawn> Players
        {
            get
            {
                return mPlayers;
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Each member's ordinal is used as an index into the bool arrays from
        /// ControlManager.GetState and GetLastState, counting from Up at 0, so reordering or
        /// inserting members changes which array slot a button name reads.
        /// </summary>
        enum Buttons
        {
            Up,
            Down,
            Left,
            Right,
            Jump,
            Shoot,
            /// <summary>
            /// Start is ordinal 6, the slot Update compares in the current and last state arrays to
            /// detect a fresh press.
            /// </summary>
            Start,
            Back,
            Attack,
            /// <summary>
            /// RightTrigger is ordinal 9, so a state array needs at least ten entries for every
            /// member here to be a valid index.
            /// </summary>
            RightTrigger
        }

        /// <summary>
        /// Public field alongside the Players property; Initalize creates it with a capacity of 10,
        /// which is only the starting allocation, not a limit on how many pawns AddPlayer can
        /// append. Index order matters: Draw stacks hub rows by index, SwitchPlayers rotates by
        /// index, and time trial reads index 0.
        /// </summary>
        public static List<PlayerPawn> mPlayers;
        /// <summary>
        /// Slot n holds the texture for digit n, filled by GetResources from keys hud_number_0 to
        /// hud_number_9; Draw passes the whole array to DrawDigits, so the slot order must stay 0
        /// through 9.
        /// </summary>
        public static Texture2D[] mDigitSet;

        /// <summary>
        /// Starts at -1 and is overwritten from settings["game_mode"] by both Update and Draw; Draw
        /// compares it against GameMode members cast to int to choose between score, lives and
        /// timer displays.
        /// </summary>
        static int mGameMode = -1;
        /// <summary>
        /// Written only by Update from settings["game_timer"] and shown only by Draw in Normal
        /// mode, so the HUD shows whatever value the most recent Update read.
        /// </summary>
        static int mGameTimer = 0;

        /// <summary>
        /// Four hub backgrounds indexed by a pawn's Profile: 0 kitty, 1 dog, 2 rabbit, 3 lizard, in
        /// the order GetResources loads them.
        /// </summary>
        static Texture2D[] mPlayerHubs;
        static Texture2D mLife;
        static Texture2D mTimeText;

        /// <summary>
        /// Counter shared by every player's power-up icon; Draw adds 1 per call and passes the
        /// value to GetAnimate, so all icons of the same kind show the same frame in a given draw.
        /// </summary>
        static float mIconAnimateCounter0 = 0;

        /// <summary>
        /// These five are fetched by name in GetResources and must match keys given to AddAnimation
        /// in SetResources; until GetResources runs they are null.
        /// </summary>
        static Animation mSlowAnimation;
        static Animation mSpeedAnimation;
        static Animation mBombAnimation;
        static Animation mMineAnimation;
        static Animation mSheildAnimation;

        #endregion


        #region Methods

        /// <summary>
        /// Must run before AddPlayer, Reset, GetResources or Draw, since those index into the list
        /// and arrays created here. Calling it again replaces the list with an empty one, dropping
        /// any pawns added earlier, and discards loaded HUD textures until GetResources is called
        /// again.
        /// </summary>
        public static void Initalize()
        {
            // create instances
            mPlayerHubs = new Texture2D[4];

            //{KITTY, DOG, BUNNY, LIZARD}

            mPlayers = new List<PlayerPawn>(10);
            // Ten slots, one per decimal digit, matching the ten hud_number keys GetResources
            // reads; the hub array above has four, one per profile.
            mDigitSet = new Texture2D[10];
        }

        /// <summary>
        /// Empties the list of pawns but leaves each pawn's own state and all loaded textures
        /// alone; ResetPlayers does the opposite, keeping the pawns and resetting each one.
        /// </summary>
        public static void Reset()
        {
            mPlayers.Clear();
        }

        public static void AddPlayer(PlayerPawn mPawn)
        {
            // Appends at the end, so the new pawn's index, and therefore its hub row in Draw and
            // its place in the SwitchPlayers rotation, equals the count before the call; there is
            // no duplicate check, so adding the same pawn twice gives it two rows.
            mPlayers.Add(mPawn);
        }

        // changes the players when there is more than one
        public static void SwitchPlayers()
        {
            // Rotates positions by index: each player takes the position of the next player and
            // the last takes the first's. With three players standing at A, B and C, player 0
            // moves to B, player 1 to C and player 2 to A. Counts of 0, 1 or more than 4 match no
            // branch, so nothing moves.
            int count = mPlayers.Count;

            if (count == 2)
            {
                // Every position is read into a local before any SetPosition runs; Vector2 is a
                // struct, so each local keeps its value even after that body is moved, which is
                // what lets the swap use the old positions.
                Vector2 temp = mPlayers[0].mBodyGeometry.Position;
                Vector2 temp2 = mPlayers[1].mBodyGeometry.Position;

                mPlayers[0].mBodyGeometry.SetPosition(temp2);
                // With two players the rotation is a plain swap, so calling SwitchPlayers twice
                // returns both to where they started.
                mPlayers[1].mBodyGeometry.SetPosition(temp);
            }
            else if (count == 3)
            {
                Vector2 temp = mPlayers[0].mBodyGeometry.Position;
                Vector2 temp2 = mPlayers[1].mBodyGeometry.Position;
                Vector2 temp3 = mPlayers[2].mBodyGeometry.Position;

                mPlayers[0].mBodyGeometry.SetPosition(temp2);
                mPlayers[1].mBodyGeometry.SetPosition(temp3);
                // The third player receives the first player's saved position, closing the
                // three-way cycle; three calls bring everyone back.
                mPlayers[2].mBodyGeometry.SetPosition(temp);
            }
            else if (count == 4)
            {
                Vector2 temp = mPlayers[0].mBodyGeometry.Position;
                Vector2 temp2 = mPlayers[1].mBodyGeometry.Position;
                Vector2 temp3 = mPlayers[2].mBodyGeometry.Position;
                Vector2 temp4 = mPlayers[3].mBodyGeometry.Position;

                mPlayers[0].mBodyGeometry.SetPosition(temp2);
                mPlayers[1].mBodyGeometry.SetPosition(temp3);
                mPlayers[2].mBodyGeometry.SetPosition(temp4);
                // The fourth player receives the first player's saved position, closing the
                // four-way cycle, so four calls in a row restore the original layout.
                mPlayers[3].mBodyGeometry.SetPosition(temp);
            }
        }

        // acquire resources
        public static void GetResources(ResourceLibrary mResources)
        {
            // Each key read here must have been registered in SetResources, for example life from
            // Hud/life and time_text from Hud/time_text, so SetResources has to run first. The
            // array writes below also assume Initalize already created mDigitSet and mPlayerHubs.
            mLife = mResources.GetTexture("life");
            mTimeText = mResources.GetTexture("time_text");

            // The key suffix and the slot index agree, hud_number_3 into slot 3 and so on; keep
            // them in step if keys are renamed, since DrawDigits receives this array.
            mDigitSet[0] = mResources.GetTexture("hud_number_0");
            mDigitSet[1] = mResources.GetTexture("hud_number_1");
            mDigitSet[2] = mResources.GetTexture("hud_number_2");
            mDigitSet[3] = mResources.GetTexture("hud_number_3");
            mDigitSet[4] = mResources.GetTexture("hud_number_4");
            mDigitSet[5] = mResources.GetTexture("hud_number_5");
            mDigitSet[6] = mResources.GetTexture("hud_number_6");
            mDigitSet[7] = mResources.GetTexture("hud_number_7");
            mDigitSet[8] = mResources.GetTexture("hud_number_8");
            mDigitSet[9] = mResources.GetTexture("hud_number_9");

            // The order of these four writes fixes which Profile value shows which hub; slot 2
            // uses the rabbit texture, and the rest follow kitty, dog, lizard.
            mPlayerHubs[0] = mResources.GetTexture("hud_hub_kitty");
            mPlayerHubs[1] = mResources.GetTexture("hud_hub_dog");
            mPlayerHubs[2] = mResources.GetTexture("hud_hub_rabbit");
            mPlayerHubs[3] = mResources.GetTexture("hud_hub_lizard");

            // These five animations drive only the power-up icon in Draw, where the pawn's PowerUp
            // string picks one of them; their keys match the AddAnimation names in SetResources,
            // including the sheild_symbol spelling.
            mSpeedAnimation = mResources.GetAnimation("speed_up_symbol");
            mSlowAnimation = mResources.GetAnimation("slow_down_symbol");
            mBombAnimation = mResources.GetAnimation("bomb_symbol");
            mMineAnimation = mResources.GetAnimation("mine_symbol");
            mSheildAnimation = mResources.GetAnimation("sheild_symbol");
        }

        // update the main ovirer game
        public static void Update(Dictionary<string, int> mSettings, MenuManager mMenus, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            // Mode and timer are copied into statics on every call so that Draw, which reads
            // mGameTimer without taking it from settings, shows the latest value; a key missing
            // from the dictionary makes the indexer throw KeyNotFoundException.
            mGameMode = mSettings["game_mode"];
            mGameTimer = mSettings["game_timer"];
            // Chooses which entry of mControlManagers may open the pause screen, so it must be a
            // valid index into that array; other controllers' Start presses are not checked here.
            int mMainController = mSettings["main_controller"];

            // show pause for main controller
            if (!mMenus.Show)
            {
                // get state
                bool[] currentState = mControlManagers[mMainController].GetState();
                // Comparing current and last state finds the press edge: Start held down is true
                // in both arrays after its first frame, so the pause screen opens once per press
                // rather than on every call while the button is held.
                bool[] lastState = mControlManagers[mMainController].GetLastState();

                // start pressed not last
                if (currentState[(int)Buttons.Start] == true && lastState[(int)Buttons.Start] == false)
                {
                    // Only reached while no menu is showing, so a Start press while the pause
                    // screen is already up is not handled by this branch. The screen is set before
                    // Show becomes true, so the menu is switched to pause_screen before it is made
                    // visible.
                    mMenus.SetScreen("pause_screen", mResources);
                    mMenus.Show = true;
                }
            }
        }

        /// <summary>
        /// Calls each pawn's own Reset in list order; the list itself, its length and its order are
        /// untouched, so every player keeps the same hub row and rotation slot afterward.
        /// </summary>
        public static void ResetPlayers()
        {
            for (int player = 0; player < mPlayers.Count; player++)
            {
                mPlayers[player].Reset();
            }
        }

        /// <summary>
        /// Wraps all HUD drawing in one SpriteBatch Begin and End pair with alpha blending, so the
        /// alpha values 168, 192 and 158 in the colors below draw the hub, score, lives and icons
        /// partly transparent. Draw takes mGameMode straight from settings but takes mGameTimer
        /// from the last Update.
        /// </summary>
        public static void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            mGameMode = mSettings["game_mode"];
            // Deferred sorting queues sprites until End and then draws them in call order, so
            // anything drawn later in this method appears over what came before it, such as the
            // icon over the hub.
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            // draw transparent hub and information
            int players = mPlayers.Count;
            // Vertical spacing between player rows: row y is 0.2 plus 0.16 times the index, giving
            // 0.2, 0.36, 0.52 and 0.68 for four players.
            float step = 0.16f;
            // Advanced once per Draw call and before the player loop, so every player drawn in the
            // same call passes the same counter value to GetAnimate.
            mIconAnimateCounter0++;

            for (int player = 0; player < players; player++)
            {
                // get profile
                float start = step * player + 0.2f;
                // Profile indexes mPlayerHubs, which has four entries, so it must be between 0 and
                // 3.
                int profile = mPlayers[player].Profile;

                // draw hub
                Vector2 posHub = new Vector2(0.12f, start);
                // Subtracting 150 from the width moves the origin 75 pixels left of the texture's
                // center; for a hub 400 pixels wide and 100 tall the origin is (125, 50) instead
                // of the center (200, 50).
                Vector2 originHub = new Vector2(mPlayerHubs[profile].Width - 150, mPlayerHubs[profile].Height) / 2;
                // Drawn in white at alpha 168, no rotation and half scale; posHub is also the
                // anchor that the score, lives and power-up icon are offset from below.
                mCamera.DrawUI(mSpriteBatch, mPlayerHubs[profile], posHub, new Color(255, 255, 255, 168), 0, originHub, new Vector2(0.5f), SpriteEffects.None);

                // draw score
                if (mGameMode != (int)GameMode.Levels)
                {
                    // The score is drawn in every mode except Levels, where the lives row takes
                    // its place, offset (0.05, 0.012) from the hub position in white at alpha 192.
                    mCamera.DrawDigits
                        (mSpriteBatch,
                        mPlayers[player].Score,
                        mDigitSet,
                        posHub + new Vector2(0.05f, 0.012f),
                        0.075f,
                        0.3f,
                        new Color(255, 255, 255, 192));
                }

                // draw power up icons
                string powerup = mPlayers[player].PowerUp;

                // draw lives if survival
                if (mGameMode == (int)GameMode.Levels)
                {
                    // Lives icons appear only in Levels mode; the origin is the life texture's
                    // center, so each icon is positioned by its middle.
                    Vector2 originLife = new Vector2(mLife.Width, mLife.Height) / 2;

                    // Guards the loop so that zero or negative Lives draw nothing.
                    if (mPlayers[player].Lives > 0)
                    {
                        for (int lives = 0; lives < mPlayers[player].Lives; lives++)
                        {
                            // Each extra life shifts 0.021 along x: life 0 sits at posHub plus
                            // (0.052, -0.029), and life 2 at an x offset of 0.052 plus 0.042,
                            // which is 0.094.
                            Vector2 position = new Vector2(0.021f, 0.0f) * lives;

                            mCamera.DrawUI
                                (mSpriteBatch,
                                mLife,
                                posHub + new Vector2(0.052f, -0.029f) + position,
                                new Color(255, 255, 255, 192),
                                0,
                                originLife,
                                new Vector2(0.45f),
                                SpriteEffects.None);
                        }
                    }
                }

                // draw power-up images
                if (powerup != "")
                {
                    // animate receives the texture index from GetAnimate and is passed to
                    // mResources.GetTexture(int); origin starts at zero and scale at 0.3, and some
                    // power-ups override them.
                    int animate = 0;

                    Vector2 origin = new Vector2();
                    float scale = 0.3f;

                    // The strings compared here must equal a pawn's PowerUp value exactly,
                    // including the sheild spelling; an empty string skips this whole block, so no
                    // icon is drawn.
                    if (powerup == "speed")
                    {
                        origin = mSpeedAnimation.mOrigin;
                        animate = mSpeedAnimation.GetAnimate(mIconAnimateCounter0);
                    }
                    else if (powerup == "slow")
                    {
                        origin = mSlowAnimation.mOrigin;
                        animate = mSlowAnimation.GetAnimate(mIconAnimateCounter0);
                    }
                    else if (powerup == "mine")
                    {
                        // Mine and bomb use the smaller scales 0.26 and 0.25, and each adds a
                        // fixed offset to the animation's own mOrigin before drawing.
                        scale = 0.26f;
                        origin = mMineAnimation.mOrigin + new Vector2(-13, 60);
                        animate = mMineAnimation.GetAnimate(mIconAnimateCounter0);
                    }
                    else if (powerup == "sheild")
                    {
                        // Shield keeps the default 0.3 scale but adds its own offset to its
                        // animation's mOrigin.
                        origin = mSheildAnimation.mOrigin + new Vector2(-14.5f, -16.5f);
                        animate = mSheildAnimation.GetAnimate(mIconAnimateCounter0);
                    }
                    else if (powerup == "bomb")
                    {
                        scale = 0.25f;
                        origin = mBombAnimation.mOrigin + new Vector2(24, 200);
                        animate = mBombAnimation.GetAnimate(mIconAnimateCounter0);
                    }

                    // Every icon is drawn at the same place, posHub minus (0.0338, 0.077), at
                    // alpha 158; PowerUp is a single string, so at most one icon per player is
                    // shown.
                    mCamera.DrawUI(
                        mSpriteBatch,
                        mResources.GetTexture(animate),
                        posHub - new Vector2(0.0338f, 0.077f),
                        new Color(255, 255, 255, 158),
                        0,
                        origin,
                        new Vector2(scale),
                        SpriteEffects.None);
                }
            }

            // draw game timer
            if (mGameMode == (int)GameMode.Normal)
            {
                // Normal mode shows the integer mGameTimer at (0.12, 0.8); modes other than Normal
                // and TimeTrial draw no timer at all.
                mCamera.
                    DrawDigits(mSpriteBatch,
                    mGameTimer,
                    mDigitSet,
                    new Vector2(0.12f, 0.8f),
                    0.075f,
                    0.3f,
                    Color.White);
            }
            else if (mGameMode == (int)GameMode.TimeTrial)
            {
                // Time trial shows only the first player's Timer, read as milliseconds, so at
                // least one player must exist or indexing mPlayers[0] throws.
                TimeSpan time = TimeSpan.FromMilliseconds(mPlayers[0].Timer);

                // The custom formats pad with zeros: 5 milliseconds becomes 005 and 7 seconds
                // becomes 07. Minutes comes from TimeSpan.Minutes, which wraps at 60, so hours are
                // not shown; 83,456 milliseconds gives 01, 23 and 456.
                string mMilliSeconds = time.Milliseconds.ToString("#000");
                string mSeconds = time.Seconds.ToString("#00");
                // The three groups are drawn 0.06 apart on x, minutes at 0.12, seconds at 0.18 and
                // milliseconds at 0.24, all at y 0.8, with the time label at (0.102, 0.725) just
                // above the row.
                string mMinutes = time.Minutes.ToString("#00");

                // draw minutes
                mCamera.DrawDigits(mSpriteBatch,
                        mMinutes,
                        mDigitSet,
                        new Vector2(0.12f, 0.8f),
                        0.075f,
                        0.3f,
                        Color.White);

                // draw seconds
                mCamera.DrawDigits(mSpriteBatch,
                        mSeconds,
                        mDigitSet,
                        new Vector2(0.12f + 0.06f, 0.8f),
                        0.075f,
                        0.3f,
                        Color.White);

                // draw m_miliseconds
                mCamera.DrawDigits(mSpriteBatch,
                        mMilliSeconds,
                        mDigitSet,
                        new Vector2(0.12f + 0.06f + 0.06f, 0.8f),
                        0.075f,
                        0.3f,
                        Color.White);

                // draw text
                mCamera.DrawUI(mSpriteBatch,
                        mTimeText,
                        new Vector2(0.102f, 0.8f - 0.075f),
                        Color.White, 0, new Vector2(), new Vector2(0.33f), SpriteEffects.None);
            }

            // Closes the batch opened at the top; every path through Draw reaches it, so Begin and
            // End stay paired.
            mSpriteBatch.End();
        }

        #endregion

        #region Resources

        // register the media that the main engine uses
        public static void SetResources(ResourceLibrary mResources)
        {
            // fonts
            mResources.AddFont("Fonts/Peric");

            // effects
            mResources.AddEffect("Effects/Distort", "Distort");
            // Effects follow the same form as the textures below: a content path first, then the
            // key used to look it up.
            mResources.AddEffect("Effects/VolumeLight", "VolumeLight");
            mResources.AddEffect("Effects/ColorMultiply", "ColorMultiply");
            mResources.AddEffect("Effects/ColorEffect", "ColorEffect");

            // render targets
            mResources.AddRenderTarget("target_a");
            // Render targets take only a name, unlike the loaded assets, which take a path and a
            // key.
            mResources.AddRenderTarget("target_b");
            mResources.AddRenderTarget("target_c");

            // images
            mResources.AddTexture("Menus/press_start_box", "menu_box_start");
            // Each AddTexture call gives the path first and the lookup key second; other code asks
            // for the key, so the key, not the path, has to stay stable when assets move.
            mResources.AddTexture("Menus/multiplayer_box", "menu_box_multiplayer");
            mResources.AddTexture("Menus/survival_box", "menu_box_survival");
            mResources.AddTexture("Menus/timeattack_box", "menu_box_timeattack");
            mResources.AddTexture("Menus/scores_box", "menu_box_scores");
            mResources.AddTexture("Menus/player1_box", "menu_box_player1");
            mResources.AddTexture("Menus/player2_box", "menu_box_player2");
            mResources.AddTexture("Menus/player3_box", "menu_box_player3");
            mResources.AddTexture("Menus/player4_box", "menu_box_player4");
            mResources.AddTexture("Menus/portrait_sign_in", "menu_portrait_sign_in");
            // Portrait keys use cat, rabbit and lizard, while the hub keys use kitty, and the
            // animation keys use kitty and bunny.
            mResources.AddTexture("Menus/portrait_cat", "menu_portrait_cat");
            mResources.AddTexture("Menus/portrait_dog", "menu_portrait_dog");
            mResources.AddTexture("Menus/portrait_rabbit", "menu_portrait_rabbit");
            mResources.AddTexture("Menus/portrait_lizard", "menu_portrait_lizard");
            // The three menu backgrounds share a prefix and differ only in a numeric suffix.
            mResources.AddTexture("Menus/menu_background1", "menu_background_1");
            mResources.AddTexture("Menus/menu_background2", "menu_background_2");
            mResources.AddTexture("Menus/menu_background3", "menu_background_3");
            mResources.AddTexture("Menus/menu_title", "menu_box_title");
            mResources.AddTexture("Menus/level_box", "menu_box_level");
            // The winner and loser text boxes are keyed menu_box_winner and menu_box_loser,
            // alongside the other menu boxes.
            mResources.AddTexture("Menus/loser_text", "menu_box_loser");
            mResources.AddTexture("Menus/exit_box", "menu_box_exit");
            mResources.AddTexture("Menus/howtoplay_box", "menu_box_instructions");
            mResources.AddTexture("Menus/play_game_box", "menu_box_play_game");
            mResources.AddTexture("Menus/options_box", "menu_box_options");
            mResources.AddTexture("Menus/purchase_game_box", "menu_box_purchase");
            mResources.AddTexture("Menus/winner_text", "menu_box_winner");
            mResources.AddTexture("Menus/trial_text_box", "menu_box_trial_text");
            // The two instruction text sets have parallel keys: instructions_*_text and
            // menu_*_text, each with controls, items and scoring entries.
            mResources.AddTexture("Menus/instructions_controls_text", "instructions_controls_text");
            mResources.AddTexture("Menus/instructions_items_text", "instructions_items_text");
            mResources.AddTexture("Menus/instructions_scoring_text", "instructions_scoring_text");
            mResources.AddTexture("Menus/instruct_controls_text", "menu_controls_text");
            mResources.AddTexture("Menus/instruct_items_text", "menu_items_text");
            mResources.AddTexture("Menus/instruct_scoring_text", "menu_scoring_text");
            // The three pause texts are keyed without a menu_ prefix.
            mResources.AddTexture("Menus/paused_return_text", "paused_return_text");
            mResources.AddTexture("Menus/paused_text", "paused_text");
            mResources.AddTexture("Menus/paused_title_text", "paused_title_text");
            mResources.AddTexture("Menus/box_art", "box_art");
            mResources.AddTexture("Menus/logo", "logo");
            mResources.AddTexture("Menus/story_end", "story_end");
            mResources.AddTexture("Menus/story_start", "story_start");
            // The level preview boxes use the same five themes as the layouts further down: ice1,
            // ice2, jungle1, jungle2 and game.
            mResources.AddTexture("Menus/box_level_ice1", "box_level_ice1");
            mResources.AddTexture("Menus/box_level_ice2", "box_level_ice2");
            mResources.AddTexture("Menus/box_level_jungle1", "box_level_jungle1");
            mResources.AddTexture("Menus/box_level_jungle2", "box_level_jungle2");
            mResources.AddTexture("Menus/box_level_game", "box_level_game");
            mResources.AddTexture("Menus/game_over_text", "menu_game_over_text");

            // HUD
            mResources.AddTexture("Hud/time_text", "time_text");
            // These four hub textures are the ones GetResources loads into mPlayerHubs, in kitty,
            // dog, rabbit, lizard order.
            mResources.AddTexture("Hud/hub_kitty", "hud_hub_kitty");
            mResources.AddTexture("Hud/hub_dog", "hud_hub_dog");
            mResources.AddTexture("Hud/hub_rabbit", "hud_hub_rabbit");
            mResources.AddTexture("Hud/hub_lizard", "hud_hub_lizard");
            // Digit keys hud_number_0 to hud_number_9 fill mDigitSet, each by its matching suffix.
            mResources.AddTexture("Hud/Numbers/0", "hud_number_0");
            mResources.AddTexture("Hud/Numbers/1", "hud_number_1");
            mResources.AddTexture("Hud/Numbers/2", "hud_number_2");
            mResources.AddTexture("Hud/Numbers/3", "hud_number_3");
            mResources.AddTexture("Hud/Numbers/4", "hud_number_4");
            mResources.AddTexture("Hud/Numbers/5", "hud_number_5");
            mResources.AddTexture("Hud/Numbers/6", "hud_number_6");
            mResources.AddTexture("Hud/Numbers/7", "hud_number_7");
            mResources.AddTexture("Hud/Numbers/8", "hud_number_8");
            mResources.AddTexture("Hud/Numbers/9", "hud_number_9");
            // The arrow and the two bump text textures are registered under their own HUD keys.
            mResources.AddTexture("Hud/arrow", "hud_arrow");
            mResources.AddTexture("Hud/life", "life");
            mResources.AddTexture("Hud/text_arrow_bump", "text_arrow_bump");
            mResources.AddTexture("Hud/text_map_bump", "text_map_bump");

            // Blocks
            mResources.AddTexture("System/testBlock", "testblock");
            // Test shapes keyed testblock and testcircle.
            mResources.AddTexture("System/testCircle", "testcircle");

            // Levels
            mResources.AddTexture("Levels/layout_jungle_1_front", "layout0_front");
            // Layout keys are numbered by order in this list, not by asset name: layout0 is jungle
            // 1, layout1 is ice 1, layout2 is jungle 2, layout3 is ice 2 and layout4 is game 1, so
            // the themes alternate jungle and ice before the board game.
            mResources.AddTexture("Levels/layout_ice_1_front", "layout1_front");
            mResources.AddTexture("Levels/layout_jungle_2_front", "layout2_front");
            mResources.AddTexture("Levels/layout_ice_2_front", "layout3_front");
            mResources.AddTexture("Levels/layout_game_1_front", "layout4_front");
            // Backgrounds are keyed with a trailing 0: sky0, jungle0, ice0 and board_game0.
            mResources.AddTexture("Levels/sky", "sky0");
            mResources.AddTexture("Levels/jungle", "jungle0");
            mResources.AddTexture("Levels/ice", "ice0");
            mResources.AddTexture("Levels/board_game", "board_game0");
            // Each theme has its own floating platform and ladder texture, keyed jungle, ice and
            // dice or game.
            mResources.AddTexture("Levels/floating_jungle_platform", "jungle_platform");
            mResources.AddTexture("Levels/floating_ice_platform", "ice_platform");
            mResources.AddTexture("Levels/floating_dice_platform", "dice_platform");
            mResources.AddTexture("Levels/ladder_ice", "ladder_ice");
            mResources.AddTexture("Levels/ladder_jungle", "ladder_jungle");
            mResources.AddTexture("Levels/ladder_game", "ladder_game");
            mResources.AddTexture("Levels/dice_border", "dice_border");

            // Animation
            mResources.AddTexture("Animation/Shield/1", "shield_1");
            // Single textures for the button and the treasure map; each becomes a one-frame
            // Animation further down.
            mResources.AddTexture("Animation/Button/1", "button_1");
            mResources.AddTexture("Animation/TreasureMap/1", "treasure_map_1");
            
            // Kitty frames: 11 run, 9 jump, 9 idle and 9 climb. Each key mirrors its folder path
            // in lowercase with underscores, so kitty_run_1 comes from Kitty/Run/1.
            mResources.AddTexture("Animation/Kitty/Run/1", "kitty_run_1");
            mResources.AddTexture("Animation/Kitty/Run/2", "kitty_run_2");
            mResources.AddTexture("Animation/Kitty/Run/3", "kitty_run_3");
            mResources.AddTexture("Animation/Kitty/Run/4", "kitty_run_4");
            mResources.AddTexture("Animation/Kitty/Run/5", "kitty_run_5");
            mResources.AddTexture("Animation/Kitty/Run/6", "kitty_run_6");
            mResources.AddTexture("Animation/Kitty/Run/7", "kitty_run_7");
            mResources.AddTexture("Animation/Kitty/Run/8", "kitty_run_8");
            mResources.AddTexture("Animation/Kitty/Run/9", "kitty_run_9");
            mResources.AddTexture("Animation/Kitty/Run/10", "kitty_run_10");
            mResources.AddTexture("Animation/Kitty/Run/11", "kitty_run_11");

            mResources.AddTexture("Animation/Kitty/Jump/1", "kitty_jump_1");
            mResources.AddTexture("Animation/Kitty/Jump/2", "kitty_jump_2");
            mResources.AddTexture("Animation/Kitty/Jump/3", "kitty_jump_3");
            mResources.AddTexture("Animation/Kitty/Jump/4", "kitty_jump_4");
            mResources.AddTexture("Animation/Kitty/Jump/5", "kitty_jump_5");
            mResources.AddTexture("Animation/Kitty/Jump/6", "kitty_jump_6");
            mResources.AddTexture("Animation/Kitty/Jump/7", "kitty_jump_7");
            mResources.AddTexture("Animation/Kitty/Jump/8", "kitty_jump_8");
            mResources.AddTexture("Animation/Kitty/Jump/9", "kitty_jump_9");

            mResources.AddTexture("Animation/Kitty/Idle/1", "kitty_idle_1");
            mResources.AddTexture("Animation/Kitty/Idle/2", "kitty_idle_2");
            mResources.AddTexture("Animation/Kitty/Idle/3", "kitty_idle_3");
            mResources.AddTexture("Animation/Kitty/Idle/4", "kitty_idle_4");
            mResources.AddTexture("Animation/Kitty/Idle/5", "kitty_idle_5");
            mResources.AddTexture("Animation/Kitty/Idle/6", "kitty_idle_6");
            mResources.AddTexture("Animation/Kitty/Idle/7", "kitty_idle_7");
            mResources.AddTexture("Animation/Kitty/Idle/8", "kitty_idle_8");
            mResources.AddTexture("Animation/Kitty/Idle/9", "kitty_idle_9");

            mResources.AddTexture("Animation/Kitty/Climb/1", "kitty_climb_1");
            mResources.AddTexture("Animation/Kitty/Climb/2", "kitty_climb_2");
            mResources.AddTexture("Animation/Kitty/Climb/3", "kitty_climb_3");
            mResources.AddTexture("Animation/Kitty/Climb/4", "kitty_climb_4");
            mResources.AddTexture("Animation/Kitty/Climb/5", "kitty_climb_5");
            mResources.AddTexture("Animation/Kitty/Climb/6", "kitty_climb_6");
            mResources.AddTexture("Animation/Kitty/Climb/7", "kitty_climb_7");
            mResources.AddTexture("Animation/Kitty/Climb/8", "kitty_climb_8");
            mResources.AddTexture("Animation/Kitty/Climb/9", "kitty_climb_9");

            // Bunny frames: 11 run, 9 jump, 10 idle and 9 climb, keyed bunny_* from the Bunny
            // folders.
            mResources.AddTexture("Animation/Bunny/Run/1", "bunny_run_1");
            mResources.AddTexture("Animation/Bunny/Run/2", "bunny_run_2");
            mResources.AddTexture("Animation/Bunny/Run/3", "bunny_run_3");
            mResources.AddTexture("Animation/Bunny/Run/4", "bunny_run_4");
            mResources.AddTexture("Animation/Bunny/Run/5", "bunny_run_5");
            mResources.AddTexture("Animation/Bunny/Run/6", "bunny_run_6");
            mResources.AddTexture("Animation/Bunny/Run/7", "bunny_run_7");
            mResources.AddTexture("Animation/Bunny/Run/8", "bunny_run_8");
            mResources.AddTexture("Animation/Bunny/Run/9", "bunny_run_9");
            mResources.AddTexture("Animation/Bunny/Run/10", "bunny_run_10");
            mResources.AddTexture("Animation/Bunny/Run/11", "bunny_run_11");

            mResources.AddTexture("Animation/Bunny/Jump/1", "bunny_jump_1");
            mResources.AddTexture("Animation/Bunny/Jump/2", "bunny_jump_2");
            mResources.AddTexture("Animation/Bunny/Jump/3", "bunny_jump_3");
            mResources.AddTexture("Animation/Bunny/Jump/4", "bunny_jump_4");
            mResources.AddTexture("Animation/Bunny/Jump/5", "bunny_jump_5");
            mResources.AddTexture("Animation/Bunny/Jump/6", "bunny_jump_6");
            mResources.AddTexture("Animation/Bunny/Jump/7", "bunny_jump_7");
            mResources.AddTexture("Animation/Bunny/Jump/8", "bunny_jump_8");
            mResources.AddTexture("Animation/Bunny/Jump/9", "bunny_jump_9");

            mResources.AddTexture("Animation/Bunny/Idle/1", "bunny_idle_1");
            mResources.AddTexture("Animation/Bunny/Idle/2", "bunny_idle_2");
            mResources.AddTexture("Animation/Bunny/Idle/3", "bunny_idle_3");
            mResources.AddTexture("Animation/Bunny/Idle/4", "bunny_idle_4");
            mResources.AddTexture("Animation/Bunny/Idle/5", "bunny_idle_5");
            mResources.AddTexture("Animation/Bunny/Idle/6", "bunny_idle_6");
            mResources.AddTexture("Animation/Bunny/Idle/7", "bunny_idle_7");
            mResources.AddTexture("Animation/Bunny/Idle/8", "bunny_idle_8");
            mResources.AddTexture("Animation/Bunny/Idle/9", "bunny_idle_9");
            mResources.AddTexture("Animation/Bunny/Idle/10", "bunny_idle_10");

            mResources.AddTexture("Animation/Bunny/Climb/1", "bunny_climb_1");
            mResources.AddTexture("Animation/Bunny/Climb/2", "bunny_climb_2");
            mResources.AddTexture("Animation/Bunny/Climb/3", "bunny_climb_3");
            mResources.AddTexture("Animation/Bunny/Climb/4", "bunny_climb_4");
            mResources.AddTexture("Animation/Bunny/Climb/5", "bunny_climb_5");
            mResources.AddTexture("Animation/Bunny/Climb/6", "bunny_climb_6");
            mResources.AddTexture("Animation/Bunny/Climb/7", "bunny_climb_7");
            mResources.AddTexture("Animation/Bunny/Climb/8", "bunny_climb_8");
            mResources.AddTexture("Animation/Bunny/Climb/9", "bunny_climb_9");

            // Dog frames: 11 run, 9 jump, 9 idle and 9 climb, keyed dog_*.
            mResources.AddTexture("Animation/Dog/Run/1", "dog_run_1");
            mResources.AddTexture("Animation/Dog/Run/2", "dog_run_2");
            mResources.AddTexture("Animation/Dog/Run/3", "dog_run_3");
            mResources.AddTexture("Animation/Dog/Run/4", "dog_run_4");
            mResources.AddTexture("Animation/Dog/Run/5", "dog_run_5");
            mResources.AddTexture("Animation/Dog/Run/6", "dog_run_6");
            mResources.AddTexture("Animation/Dog/Run/7", "dog_run_7");
            mResources.AddTexture("Animation/Dog/Run/8", "dog_run_8");
            mResources.AddTexture("Animation/Dog/Run/9", "dog_run_9");
            mResources.AddTexture("Animation/Dog/Run/10", "dog_run_10");
            mResources.AddTexture("Animation/Dog/Run/11", "dog_run_11");

            mResources.AddTexture("Animation/Dog/Jump/1", "dog_jump_1");
            mResources.AddTexture("Animation/Dog/Jump/2", "dog_jump_2");
            mResources.AddTexture("Animation/Dog/Jump/3", "dog_jump_3");
            mResources.AddTexture("Animation/Dog/Jump/4", "dog_jump_4");
            mResources.AddTexture("Animation/Dog/Jump/5", "dog_jump_5");
            mResources.AddTexture("Animation/Dog/Jump/6", "dog_jump_6");
            mResources.AddTexture("Animation/Dog/Jump/7", "dog_jump_7");
            mResources.AddTexture("Animation/Dog/Jump/8", "dog_jump_8");
            mResources.AddTexture("Animation/Dog/Jump/9", "dog_jump_9");

            mResources.AddTexture("Animation/Dog/Idle/1", "dog_idle_1");
            mResources.AddTexture("Animation/Dog/Idle/2", "dog_idle_2");
            mResources.AddTexture("Animation/Dog/Idle/3", "dog_idle_3");
            mResources.AddTexture("Animation/Dog/Idle/4", "dog_idle_4");
            mResources.AddTexture("Animation/Dog/Idle/5", "dog_idle_5");
            mResources.AddTexture("Animation/Dog/Idle/6", "dog_idle_6");
            mResources.AddTexture("Animation/Dog/Idle/7", "dog_idle_7");
            mResources.AddTexture("Animation/Dog/Idle/8", "dog_idle_8");
            mResources.AddTexture("Animation/Dog/Idle/9", "dog_idle_9");

            mResources.AddTexture("Animation/Dog/Climb/1", "dog_climb_1");
            mResources.AddTexture("Animation/Dog/Climb/2", "dog_climb_2");
            mResources.AddTexture("Animation/Dog/Climb/3", "dog_climb_3");
            mResources.AddTexture("Animation/Dog/Climb/4", "dog_climb_4");
            mResources.AddTexture("Animation/Dog/Climb/5", "dog_climb_5");
            mResources.AddTexture("Animation/Dog/Climb/6", "dog_climb_6");
            mResources.AddTexture("Animation/Dog/Climb/7", "dog_climb_7");
            mResources.AddTexture("Animation/Dog/Climb/8", "dog_climb_8");
            mResources.AddTexture("Animation/Dog/Climb/9", "dog_climb_9");

            // Lizard frames: 11 run, 9 jump, 9 idle and 9 climb, keyed lizard_*.
            mResources.AddTexture("Animation/Lizard/Run/1", "lizard_run_1");
            mResources.AddTexture("Animation/Lizard/Run/2", "lizard_run_2");
            mResources.AddTexture("Animation/Lizard/Run/3", "lizard_run_3");
            mResources.AddTexture("Animation/Lizard/Run/4", "lizard_run_4");
            mResources.AddTexture("Animation/Lizard/Run/5", "lizard_run_5");
            mResources.AddTexture("Animation/Lizard/Run/6", "lizard_run_6");
            mResources.AddTexture("Animation/Lizard/Run/7", "lizard_run_7");
            mResources.AddTexture("Animation/Lizard/Run/8", "lizard_run_8");
            mResources.AddTexture("Animation/Lizard/Run/9", "lizard_run_9");
            mResources.AddTexture("Animation/Lizard/Run/10", "lizard_run_10");
            mResources.AddTexture("Animation/Lizard/Run/11", "lizard_run_11");

            mResources.AddTexture("Animation/Lizard/Jump/1", "lizard_jump_1");
            mResources.AddTexture("Animation/Lizard/Jump/2", "lizard_jump_2");
            mResources.AddTexture("Animation/Lizard/Jump/3", "lizard_jump_3");
            mResources.AddTexture("Animation/Lizard/Jump/4", "lizard_jump_4");
            mResources.AddTexture("Animation/Lizard/Jump/5", "lizard_jump_5");
            mResources.AddTexture("Animation/Lizard/Jump/6", "lizard_jump_6");
            mResources.AddTexture("Animation/Lizard/Jump/7", "lizard_jump_7");
            mResources.AddTexture("Animation/Lizard/Jump/8", "lizard_jump_8");
            mResources.AddTexture("Animation/Lizard/Jump/9", "lizard_jump_9");

            mResources.AddTexture("Animation/Lizard/Idle/1", "lizard_idle_1");
            mResources.AddTexture("Animation/Lizard/Idle/2", "lizard_idle_2");
            mResources.AddTexture("Animation/Lizard/Idle/3", "lizard_idle_3");
            mResources.AddTexture("Animation/Lizard/Idle/4", "lizard_idle_4");
            mResources.AddTexture("Animation/Lizard/Idle/5", "lizard_idle_5");
            mResources.AddTexture("Animation/Lizard/Idle/6", "lizard_idle_6");
            mResources.AddTexture("Animation/Lizard/Idle/7", "lizard_idle_7");
            mResources.AddTexture("Animation/Lizard/Idle/8", "lizard_idle_8");
            mResources.AddTexture("Animation/Lizard/Idle/9", "lizard_idle_9");

            mResources.AddTexture("Animation/Lizard/Climb/1", "lizard_climb_1");
            mResources.AddTexture("Animation/Lizard/Climb/2", "lizard_climb_2");
            mResources.AddTexture("Animation/Lizard/Climb/3", "lizard_climb_3");
            mResources.AddTexture("Animation/Lizard/Climb/4", "lizard_climb_4");
            mResources.AddTexture("Animation/Lizard/Climb/5", "lizard_climb_5");
            mResources.AddTexture("Animation/Lizard/Climb/6", "lizard_climb_6");
            mResources.AddTexture("Animation/Lizard/Climb/7", "lizard_climb_7");
            mResources.AddTexture("Animation/Lizard/Climb/8", "lizard_climb_8");
            mResources.AddTexture("Animation/Lizard/Climb/9", "lizard_climb_9");

            // Bat frames sit directly under Animation/Bat with no action subfolder, seven in all.
            mResources.AddTexture("Animation/Bat/1", "bat_1");
            mResources.AddTexture("Animation/Bat/2", "bat_2");
            mResources.AddTexture("Animation/Bat/3", "bat_3");
            mResources.AddTexture("Animation/Bat/4", "bat_4");
            mResources.AddTexture("Animation/Bat/5", "bat_5");
            mResources.AddTexture("Animation/Bat/6", "bat_6");
            mResources.AddTexture("Animation/Bat/7", "bat_7");

            // Porcupine walk cycle, twelve frames keyed porcupine_walk_1 to porcupine_walk_12.
            mResources.AddTexture("Animation/Porcupine/Walk/1", "porcupine_walk_1");
            mResources.AddTexture("Animation/Porcupine/Walk/2", "porcupine_walk_2");
            mResources.AddTexture("Animation/Porcupine/Walk/3", "porcupine_walk_3");
            mResources.AddTexture("Animation/Porcupine/Walk/4", "porcupine_walk_4");
            mResources.AddTexture("Animation/Porcupine/Walk/5", "porcupine_walk_5");
            mResources.AddTexture("Animation/Porcupine/Walk/6", "porcupine_walk_6");
            mResources.AddTexture("Animation/Porcupine/Walk/7", "porcupine_walk_7");
            mResources.AddTexture("Animation/Porcupine/Walk/8", "porcupine_walk_8");
            mResources.AddTexture("Animation/Porcupine/Walk/9", "porcupine_walk_9");
            mResources.AddTexture("Animation/Porcupine/Walk/10", "porcupine_walk_10");
            mResources.AddTexture("Animation/Porcupine/Walk/11", "porcupine_walk_11");
            mResources.AddTexture("Animation/Porcupine/Walk/12", "porcupine_walk_12");

            // Coin frames 1 to 10, which a_coin lists below in the same order.
            mResources.AddTexture("Animation/Coin/1", "coin_1");
            mResources.AddTexture("Animation/Coin/2", "coin_2");
            mResources.AddTexture("Animation/Coin/3", "coin_3");
            mResources.AddTexture("Animation/Coin/4", "coin_4");
            mResources.AddTexture("Animation/Coin/5", "coin_5");
            mResources.AddTexture("Animation/Coin/6", "coin_6");
            mResources.AddTexture("Animation/Coin/7", "coin_7");
            mResources.AddTexture("Animation/Coin/8", "coin_8");
            mResources.AddTexture("Animation/Coin/9", "coin_9");
            mResources.AddTexture("Animation/Coin/10", "coin_10");
            
            // Fireball frames 1 to 5.
            mResources.AddTexture("Animation/Fireball/1", "fireball_1");
            mResources.AddTexture("Animation/Fireball/2", "fireball_2");
            mResources.AddTexture("Animation/Fireball/3", "fireball_3");
            mResources.AddTexture("Animation/Fireball/4", "fireball_4");
            mResources.AddTexture("Animation/Fireball/5", "fireball_5");

            // Sparkle frames 1 to 10.
            mResources.AddTexture("Animation/Sparkle/1", "sparkle_1");
            mResources.AddTexture("Animation/Sparkle/2", "sparkle_2");
            mResources.AddTexture("Animation/Sparkle/3", "sparkle_3");
            mResources.AddTexture("Animation/Sparkle/4", "sparkle_4");
            mResources.AddTexture("Animation/Sparkle/5", "sparkle_5");
            mResources.AddTexture("Animation/Sparkle/6", "sparkle_6");
            mResources.AddTexture("Animation/Sparkle/7", "sparkle_7");
            mResources.AddTexture("Animation/Sparkle/8", "sparkle_8");
            mResources.AddTexture("Animation/Sparkle/9", "sparkle_9");
            mResources.AddTexture("Animation/Sparkle/10", "sparkle_10");

            // Spikes and ball spikes each have a single frame.
            mResources.AddTexture("Animation/Spikes/1", "spikes_1");
            mResources.AddTexture("Animation/BallSpikes/1", "ball_spikes_1");

            // Dragon has one idle frame and ten attack frames, in lowercase idle and attack
            // folders.
            mResources.AddTexture("Animation/Dragon/idle/1", "dragon_idle_1");
            mResources.AddTexture("Animation/Dragon/attack/1", "dragon_attack_1");
            mResources.AddTexture("Animation/Dragon/attack/2", "dragon_attack_2");
            mResources.AddTexture("Animation/Dragon/attack/3", "dragon_attack_3");
            mResources.AddTexture("Animation/Dragon/attack/4", "dragon_attack_4");
            mResources.AddTexture("Animation/Dragon/attack/5", "dragon_attack_5");
            mResources.AddTexture("Animation/Dragon/attack/6", "dragon_attack_6");
            mResources.AddTexture("Animation/Dragon/attack/7", "dragon_attack_7");
            mResources.AddTexture("Animation/Dragon/attack/8", "dragon_attack_8");
            mResources.AddTexture("Animation/Dragon/attack/9", "dragon_attack_9");
            mResources.AddTexture("Animation/Dragon/attack/10", "dragon_attack_10");
            
            // Generic power-up frames 1 to 9, later built into the powerup_symbol animation.
            mResources.AddTexture("Animation/Powerup/1", "powerup_1");
            mResources.AddTexture("Animation/Powerup/2", "powerup_2");
            mResources.AddTexture("Animation/Powerup/3", "powerup_3");
            mResources.AddTexture("Animation/Powerup/4", "powerup_4");
            mResources.AddTexture("Animation/Powerup/5", "powerup_5");
            mResources.AddTexture("Animation/Powerup/6", "powerup_6");
            mResources.AddTexture("Animation/Powerup/7", "powerup_7");
            mResources.AddTexture("Animation/Powerup/8", "powerup_8");
            mResources.AddTexture("Animation/Powerup/9", "powerup_9");

            // The symbol folders feed the five HUD icon animations: 5 frames each for speed up,
            // slow down and sheild, and 9 each for mine and bomb.
            mResources.AddTexture("Animation/Symbols/SpeedUp/1", "speed_up_1");
            mResources.AddTexture("Animation/Symbols/SpeedUp/2", "speed_up_2");
            mResources.AddTexture("Animation/Symbols/SpeedUp/3", "speed_up_3");
            mResources.AddTexture("Animation/Symbols/SpeedUp/4", "speed_up_4");
            mResources.AddTexture("Animation/Symbols/SpeedUp/5", "speed_up_5");

            mResources.AddTexture("Animation/Symbols/SlowDown/1", "slow_down_1");
            mResources.AddTexture("Animation/Symbols/SlowDown/2", "slow_down_2");
            mResources.AddTexture("Animation/Symbols/SlowDown/3", "slow_down_3");
            mResources.AddTexture("Animation/Symbols/SlowDown/4", "slow_down_4");
            mResources.AddTexture("Animation/Symbols/SlowDown/5", "slow_down_5");

            mResources.AddTexture("Animation/Symbols/Sheild/1", "sheild_1");
            mResources.AddTexture("Animation/Symbols/Sheild/2", "sheild_2");
            mResources.AddTexture("Animation/Symbols/Sheild/3", "sheild_3");
            mResources.AddTexture("Animation/Symbols/Sheild/4", "sheild_4");
            mResources.AddTexture("Animation/Symbols/Sheild/5", "sheild_5");

            mResources.AddTexture("Animation/Symbols/Mine/1", "mine_1");
            mResources.AddTexture("Animation/Symbols/Mine/2", "mine_2");
            mResources.AddTexture("Animation/Symbols/Mine/3", "mine_3");
            mResources.AddTexture("Animation/Symbols/Mine/4", "mine_4");
            mResources.AddTexture("Animation/Symbols/Mine/5", "mine_5");
            mResources.AddTexture("Animation/Symbols/Mine/6", "mine_6");
            mResources.AddTexture("Animation/Symbols/Mine/7", "mine_7");
            mResources.AddTexture("Animation/Symbols/Mine/8", "mine_8");
            mResources.AddTexture("Animation/Symbols/Mine/9", "mine_9");

            mResources.AddTexture("Animation/Symbols/Bomb/1", "bomb_1");
            mResources.AddTexture("Animation/Symbols/Bomb/2", "bomb_2");
            mResources.AddTexture("Animation/Symbols/Bomb/3", "bomb_3");
            mResources.AddTexture("Animation/Symbols/Bomb/4", "bomb_4");
            mResources.AddTexture("Animation/Symbols/Bomb/5", "bomb_5");
            mResources.AddTexture("Animation/Symbols/Bomb/6", "bomb_6");
            mResources.AddTexture("Animation/Symbols/Bomb/7", "bomb_7");
            mResources.AddTexture("Animation/Symbols/Bomb/8", "bomb_8");
            mResources.AddTexture("Animation/Symbols/Bomb/9", "bomb_9");

            // set animation
            Animation a_coin = new Animation(0.3f, new Vector2(0.5f));
            // Each Animation is built from two constructor values and then a run of AddFrame
            // calls. Every frame name is a texture key registered above, so renaming a key means
            // renaming it in both places. Coin lists its ten frames in numeric order.
            a_coin.AddFrame("coin_1");
            a_coin.AddFrame("coin_2");
            a_coin.AddFrame("coin_3");
            a_coin.AddFrame("coin_4");
            a_coin.AddFrame("coin_5");
            a_coin.AddFrame("coin_6");
            a_coin.AddFrame("coin_7");
            a_coin.AddFrame("coin_8");
            a_coin.AddFrame("coin_9");
            a_coin.AddFrame("coin_10");

            Animation a_fireball = new Animation(0.3f, new Vector2(0.25f, 0.55f));
            // Fireball lists its five frames; its second constructor value is the uneven pair
            // (0.25, 0.55), where most animations pass 0.5 on both axes.
            a_fireball.AddFrame("fireball_1");
            a_fireball.AddFrame("fireball_2");
            a_fireball.AddFrame("fireball_3");
            a_fireball.AddFrame("fireball_4");
            a_fireball.AddFrame("fireball_5");

            Animation a_sparkle = new Animation(0.3f, new Vector2(0.5f));
            // Sparkle lists its ten frames in order with the same constructor values as coin.
            a_sparkle.AddFrame("sparkle_1");
            a_sparkle.AddFrame("sparkle_2");
            a_sparkle.AddFrame("sparkle_3");
            a_sparkle.AddFrame("sparkle_4");
            a_sparkle.AddFrame("sparkle_5");
            a_sparkle.AddFrame("sparkle_6");
            a_sparkle.AddFrame("sparkle_7");
            a_sparkle.AddFrame("sparkle_8");
            a_sparkle.AddFrame("sparkle_9");
            a_sparkle.AddFrame("sparkle_10");

            Animation a_kitty_run = new Animation(0.20f, new Vector2(0.5f, 0.5f));
            // The four character sets are built alike, with run, jump, idle and climb, frames in
            // numeric order, and 0.20 as the first constructor value.
            a_kitty_run.AddFrame("kitty_run_1");
            a_kitty_run.AddFrame("kitty_run_2");
            a_kitty_run.AddFrame("kitty_run_3");
            a_kitty_run.AddFrame("kitty_run_4");
            a_kitty_run.AddFrame("kitty_run_5");
            a_kitty_run.AddFrame("kitty_run_6");
            a_kitty_run.AddFrame("kitty_run_7");
            a_kitty_run.AddFrame("kitty_run_8");
            a_kitty_run.AddFrame("kitty_run_9");
            a_kitty_run.AddFrame("kitty_run_10");
            a_kitty_run.AddFrame("kitty_run_11");

            Animation a_kitty_jump = new Animation(0.20f, new Vector2(0.5f));
            a_kitty_jump.AddFrame("kitty_jump_1");
            a_kitty_jump.AddFrame("kitty_jump_2");
            a_kitty_jump.AddFrame("kitty_jump_3");
            a_kitty_jump.AddFrame("kitty_jump_4");
            a_kitty_jump.AddFrame("kitty_jump_5");
            a_kitty_jump.AddFrame("kitty_jump_6");
            a_kitty_jump.AddFrame("kitty_jump_7");
            a_kitty_jump.AddFrame("kitty_jump_8");
            a_kitty_jump.AddFrame("kitty_jump_9");

            Animation a_kitty_idle = new Animation(0.20f, new Vector2(0.5f, 0.56f));
            // Kitty, bunny and lizard idle all pass (0.5, 0.56) as the second value, where their
            // jump and climb pass 0.5 on both axes.
            a_kitty_idle.AddFrame("kitty_idle_1");
            a_kitty_idle.AddFrame("kitty_idle_2");
            a_kitty_idle.AddFrame("kitty_idle_3");
            a_kitty_idle.AddFrame("kitty_idle_4");
            a_kitty_idle.AddFrame("kitty_idle_5");
            a_kitty_idle.AddFrame("kitty_idle_6");
            a_kitty_idle.AddFrame("kitty_idle_7");
            a_kitty_idle.AddFrame("kitty_idle_8");
            a_kitty_idle.AddFrame("kitty_idle_9");

            Animation a_kitty_climb = new Animation(0.20f, new Vector2(0.5f));
            a_kitty_climb.AddFrame("kitty_climb_1");
            a_kitty_climb.AddFrame("kitty_climb_2");
            a_kitty_climb.AddFrame("kitty_climb_3");
            a_kitty_climb.AddFrame("kitty_climb_4");
            a_kitty_climb.AddFrame("kitty_climb_5");
            a_kitty_climb.AddFrame("kitty_climb_6");
            a_kitty_climb.AddFrame("kitty_climb_7");
            a_kitty_climb.AddFrame("kitty_climb_8");
            a_kitty_climb.AddFrame("kitty_climb_9");

            Animation a_bunny_run = new Animation(0.20f, new Vector2(0.45f, 0.5f));
            // Bunny run passes (0.45, 0.5), the same as lizard run.
            a_bunny_run.AddFrame("bunny_run_1");
            a_bunny_run.AddFrame("bunny_run_2");
            a_bunny_run.AddFrame("bunny_run_3");
            a_bunny_run.AddFrame("bunny_run_4");
            a_bunny_run.AddFrame("bunny_run_5");
            a_bunny_run.AddFrame("bunny_run_6");
            a_bunny_run.AddFrame("bunny_run_7");
            a_bunny_run.AddFrame("bunny_run_8");
            a_bunny_run.AddFrame("bunny_run_9");
            a_bunny_run.AddFrame("bunny_run_10");
            a_bunny_run.AddFrame("bunny_run_11");

            Animation a_bunny_jump = new Animation(0.20f, new Vector2(0.5f));
            a_bunny_jump.AddFrame("bunny_jump_1");
            a_bunny_jump.AddFrame("bunny_jump_2");
            a_bunny_jump.AddFrame("bunny_jump_3");
            a_bunny_jump.AddFrame("bunny_jump_4");
            a_bunny_jump.AddFrame("bunny_jump_5");
            a_bunny_jump.AddFrame("bunny_jump_6");
            a_bunny_jump.AddFrame("bunny_jump_7");
            a_bunny_jump.AddFrame("bunny_jump_8");
            a_bunny_jump.AddFrame("bunny_jump_9");

            Animation a_bunny_idle = new Animation(0.20f, new Vector2(0.5f, 0.56f));
            // Bunny idle lists frames 1 to 9.
            a_bunny_idle.AddFrame("bunny_idle_1");
            a_bunny_idle.AddFrame("bunny_idle_2");
            a_bunny_idle.AddFrame("bunny_idle_3");
            a_bunny_idle.AddFrame("bunny_idle_4");
            a_bunny_idle.AddFrame("bunny_idle_5");
            a_bunny_idle.AddFrame("bunny_idle_6");
            a_bunny_idle.AddFrame("bunny_idle_7");
            a_bunny_idle.AddFrame("bunny_idle_8");
            a_bunny_idle.AddFrame("bunny_idle_9");

            Animation a_bunny_climb = new Animation(0.20f, new Vector2(0.5f));
            a_bunny_climb.AddFrame("bunny_climb_1");
            a_bunny_climb.AddFrame("bunny_climb_2");
            a_bunny_climb.AddFrame("bunny_climb_3");
            a_bunny_climb.AddFrame("bunny_climb_4");
            a_bunny_climb.AddFrame("bunny_climb_5");
            a_bunny_climb.AddFrame("bunny_climb_6");
            a_bunny_climb.AddFrame("bunny_climb_7");
            a_bunny_climb.AddFrame("bunny_climb_8");
            a_bunny_climb.AddFrame("bunny_climb_9");

            Animation a_dog_run = new Animation(0.20f, new Vector2(0.45f, 0.55f));
            // Dog run passes (0.45, 0.55), unlike the other characters' run animations.
            a_dog_run.AddFrame("dog_run_1");
            a_dog_run.AddFrame("dog_run_2");
            a_dog_run.AddFrame("dog_run_3");
            a_dog_run.AddFrame("dog_run_4");
            a_dog_run.AddFrame("dog_run_5");
            a_dog_run.AddFrame("dog_run_6");
            a_dog_run.AddFrame("dog_run_7");
            a_dog_run.AddFrame("dog_run_8");
            a_dog_run.AddFrame("dog_run_9");
            a_dog_run.AddFrame("dog_run_10");
            a_dog_run.AddFrame("dog_run_11");

            Animation a_dog_jump = new Animation(0.20f, new Vector2(0.5f, 0.6f));
            // Dog jump, idle and climb all pass (0.5, 0.6), where the other characters pass other
            // values for these actions.
            a_dog_jump.AddFrame("dog_jump_1");
            a_dog_jump.AddFrame("dog_jump_2");
            a_dog_jump.AddFrame("dog_jump_3");
            a_dog_jump.AddFrame("dog_jump_4");
            a_dog_jump.AddFrame("dog_jump_5");
            a_dog_jump.AddFrame("dog_jump_6");
            a_dog_jump.AddFrame("dog_jump_7");
            a_dog_jump.AddFrame("dog_jump_8");
            a_dog_jump.AddFrame("dog_jump_9");

            Animation a_dog_idle = new Animation(0.20f, new Vector2(0.5f, 0.6f));
            a_dog_idle.AddFrame("dog_idle_1");
            a_dog_idle.AddFrame("dog_idle_2");
            a_dog_idle.AddFrame("dog_idle_3");
            a_dog_idle.AddFrame("dog_idle_4");
            a_dog_idle.AddFrame("dog_idle_5");
            a_dog_idle.AddFrame("dog_idle_6");
            a_dog_idle.AddFrame("dog_idle_7");
            a_dog_idle.AddFrame("dog_idle_8");
            a_dog_idle.AddFrame("dog_idle_9");

            Animation a_dog_climb = new Animation(0.20f, new Vector2(0.5f, 0.6f));
            a_dog_climb.AddFrame("dog_climb_1");
            a_dog_climb.AddFrame("dog_climb_2");
            a_dog_climb.AddFrame("dog_climb_3");
            a_dog_climb.AddFrame("dog_climb_4");
            a_dog_climb.AddFrame("dog_climb_5");
            a_dog_climb.AddFrame("dog_climb_6");
            a_dog_climb.AddFrame("dog_climb_7");
            a_dog_climb.AddFrame("dog_climb_8");
            a_dog_climb.AddFrame("dog_climb_9");

            Animation a_lizard_run = new Animation(0.20f, new Vector2(0.45f, 0.5f));
            // Lizard run lists all eleven frames, like the other characters' run animations.
            a_lizard_run.AddFrame("lizard_run_1");
            a_lizard_run.AddFrame("lizard_run_2");
            a_lizard_run.AddFrame("lizard_run_3");
            a_lizard_run.AddFrame("lizard_run_4");
            a_lizard_run.AddFrame("lizard_run_5");
            a_lizard_run.AddFrame("lizard_run_6");
            a_lizard_run.AddFrame("lizard_run_7");
            a_lizard_run.AddFrame("lizard_run_8");
            a_lizard_run.AddFrame("lizard_run_9");
            a_lizard_run.AddFrame("lizard_run_10");
            a_lizard_run.AddFrame("lizard_run_11");

            Animation a_lizard_jump = new Animation(0.20f, new Vector2(0.5f));
            a_lizard_jump.AddFrame("lizard_jump_1");
            a_lizard_jump.AddFrame("lizard_jump_2");
            a_lizard_jump.AddFrame("lizard_jump_3");
            a_lizard_jump.AddFrame("lizard_jump_4");
            a_lizard_jump.AddFrame("lizard_jump_5");
            a_lizard_jump.AddFrame("lizard_jump_6");
            a_lizard_jump.AddFrame("lizard_jump_7");
            a_lizard_jump.AddFrame("lizard_jump_8");
            a_lizard_jump.AddFrame("lizard_jump_9");

            Animation a_lizard_idle = new Animation(0.20f, new Vector2(0.5f, 0.56f));
            a_lizard_idle.AddFrame("lizard_idle_1");
            a_lizard_idle.AddFrame("lizard_idle_2");
            a_lizard_idle.AddFrame("lizard_idle_3");
            a_lizard_idle.AddFrame("lizard_idle_4");
            a_lizard_idle.AddFrame("lizard_idle_5");
            a_lizard_idle.AddFrame("lizard_idle_6");
            a_lizard_idle.AddFrame("lizard_idle_7");
            a_lizard_idle.AddFrame("lizard_idle_8");
            a_lizard_idle.AddFrame("lizard_idle_9");

            Animation a_lizard_climb = new Animation(0.20f, new Vector2(0.5f));
            a_lizard_climb.AddFrame("lizard_climb_1");
            a_lizard_climb.AddFrame("lizard_climb_2");
            a_lizard_climb.AddFrame("lizard_climb_3");
            a_lizard_climb.AddFrame("lizard_climb_4");
            a_lizard_climb.AddFrame("lizard_climb_5");
            a_lizard_climb.AddFrame("lizard_climb_6");
            a_lizard_climb.AddFrame("lizard_climb_7");
            a_lizard_climb.AddFrame("lizard_climb_8");
            a_lizard_climb.AddFrame("lizard_climb_9");

            Animation a_porcupine = new Animation(0.35f, new Vector2(0.5f));
            // Porcupine and bat both pass 0.35 as their first value, where the characters pass
            // 0.20.
            a_porcupine.AddFrame("porcupine_walk_1");
            a_porcupine.AddFrame("porcupine_walk_2");
            a_porcupine.AddFrame("porcupine_walk_3");
            a_porcupine.AddFrame("porcupine_walk_4");
            a_porcupine.AddFrame("porcupine_walk_5");
            a_porcupine.AddFrame("porcupine_walk_6");
            a_porcupine.AddFrame("porcupine_walk_7");
            a_porcupine.AddFrame("porcupine_walk_8");
            a_porcupine.AddFrame("porcupine_walk_9");
            a_porcupine.AddFrame("porcupine_walk_10");
            a_porcupine.AddFrame("porcupine_walk_11");
            a_porcupine.AddFrame("porcupine_walk_12");

            Animation a_bat = new Animation(0.35f, new Vector2(0.5f));
            a_bat.AddFrame("bat_1");
            a_bat.AddFrame("bat_2");
            a_bat.AddFrame("bat_3");
            a_bat.AddFrame("bat_4");
            a_bat.AddFrame("bat_5");
            a_bat.AddFrame("bat_6");
            a_bat.AddFrame("bat_7");

            Animation a_dragon_idle = new Animation(0.2f, new Vector2(0.5f));
            // Dragon idle holds the single idle frame.
            a_dragon_idle.AddFrame("dragon_idle_1");

            Animation a_dragon_attack = new Animation(0.2f, new Vector2(0.5f));
            // Attack lists frames 1 to 10 and then 10 back down to 1, twenty entries in all, so
            // the run goes forward then in reverse with frame 10 appearing twice in a row at the
            // turn.
            a_dragon_attack.AddFrame("dragon_attack_1");
            a_dragon_attack.AddFrame("dragon_attack_2");
            a_dragon_attack.AddFrame("dragon_attack_3");
            a_dragon_attack.AddFrame("dragon_attack_4");
            a_dragon_attack.AddFrame("dragon_attack_5");
            a_dragon_attack.AddFrame("dragon_attack_6");
            a_dragon_attack.AddFrame("dragon_attack_7");
            a_dragon_attack.AddFrame("dragon_attack_8");
            a_dragon_attack.AddFrame("dragon_attack_9");
            a_dragon_attack.AddFrame("dragon_attack_10");
            a_dragon_attack.AddFrame("dragon_attack_10");
            a_dragon_attack.AddFrame("dragon_attack_9");
            a_dragon_attack.AddFrame("dragon_attack_8");
            a_dragon_attack.AddFrame("dragon_attack_7");
            a_dragon_attack.AddFrame("dragon_attack_6");
            a_dragon_attack.AddFrame("dragon_attack_5");
            a_dragon_attack.AddFrame("dragon_attack_4");
            a_dragon_attack.AddFrame("dragon_attack_3");
            a_dragon_attack.AddFrame("dragon_attack_2");
            a_dragon_attack.AddFrame("dragon_attack_1");

            Animation a_kitty_climb_idle = new Animation(0.20f, new Vector2(0.5f));
            // The climb-idle animations reuse only the first climb frame of each character, giving
            // a still pose drawn from the climb set.
            a_kitty_climb_idle.AddFrame("kitty_climb_1");

            Animation a_dog_climb_idle = new Animation(0.20f, new Vector2(0.5f));
            a_dog_climb_idle.AddFrame("dog_climb_1");

            Animation a_bunny_climb_idle = new Animation(0.20f, new Vector2(0.5f));
            a_bunny_climb_idle.AddFrame("bunny_climb_1");

            Animation a_lizard_climb_idle = new Animation(0.20f, new Vector2(0.5f));
            a_lizard_climb_idle.AddFrame("lizard_climb_1");

            Animation a_spikes = new Animation(1, new Vector2(0.5f));
            // Spikes and ball spikes pass 1 as the first value and hold a single frame each.
            a_spikes.AddFrame("spikes_1");

            Animation a_ball_spikes = new Animation(1, new Vector2(0.5f));
            a_ball_spikes.AddFrame("ball_spikes_1");

            // power ups
            Animation ani_pow = new Animation(0.20f, new Vector2(0.5f));
            // The generic power-up animation lists its nine frames in order.
            ani_pow.AddFrame("powerup_1");
            ani_pow.AddFrame("powerup_2");
            ani_pow.AddFrame("powerup_3");
            ani_pow.AddFrame("powerup_4");
            ani_pow.AddFrame("powerup_5");
            ani_pow.AddFrame("powerup_6");
            ani_pow.AddFrame("powerup_7");
            ani_pow.AddFrame("powerup_8");
            ani_pow.AddFrame("powerup_9");

            Animation ani_speedUp = new Animation(0.20f, new Vector2(0.5f));
            // Speed up, slow down, bomb, mine and sheild make up the five icon animations that
            // GetResources reads back for Draw; bomb passes (0.5, 0.75) and mine passes (0.5,
            // 0.65), where the other three pass 0.5 on both axes.
            ani_speedUp.AddFrame("speed_up_1");
            ani_speedUp.AddFrame("speed_up_2");
            ani_speedUp.AddFrame("speed_up_3");
            ani_speedUp.AddFrame("speed_up_4");
            ani_speedUp.AddFrame("speed_up_5");

            Animation ani_slowDown = new Animation(0.20f, new Vector2(0.5f));
            ani_slowDown.AddFrame("slow_down_1");
            ani_slowDown.AddFrame("slow_down_2");
            ani_slowDown.AddFrame("slow_down_3");
            ani_slowDown.AddFrame("slow_down_4");
            ani_slowDown.AddFrame("slow_down_5");

            Animation ani_bomb = new Animation(0.20f, new Vector2(0.5f, 0.75f));
            ani_bomb.AddFrame("bomb_1");
            ani_bomb.AddFrame("bomb_2");
            ani_bomb.AddFrame("bomb_3");
            ani_bomb.AddFrame("bomb_4");
            ani_bomb.AddFrame("bomb_5");
            ani_bomb.AddFrame("bomb_6");
            ani_bomb.AddFrame("bomb_7");
            ani_bomb.AddFrame("bomb_8");
            ani_bomb.AddFrame("bomb_9");

            Animation ani_mine = new Animation(0.20f, new Vector2(0.5f, 0.65f));
            ani_mine.AddFrame("mine_1");
            ani_mine.AddFrame("mine_2");
            ani_mine.AddFrame("mine_3");
            ani_mine.AddFrame("mine_4");
            ani_mine.AddFrame("mine_5");
            ani_mine.AddFrame("mine_6");
            ani_mine.AddFrame("mine_7");
            ani_mine.AddFrame("mine_8");
            ani_mine.AddFrame("mine_9");

            Animation ani_sheild = new Animation(0.20f, new Vector2(0.5f));
            ani_sheild.AddFrame("sheild_1");
            ani_sheild.AddFrame("sheild_2");
            ani_sheild.AddFrame("sheild_3");
            ani_sheild.AddFrame("sheild_4");
            ani_sheild.AddFrame("sheild_5");

            // switch
            Animation anim_treasure_map = new Animation(0.20f, new Vector2(0.5f));
            // Treasure map and button are one-frame animations built from the single textures
            // registered under Animation/TreasureMap and Animation/Button.
            anim_treasure_map.AddFrame("treasure_map_1");

            Animation anim_button = new Animation(0.20f, new Vector2(0.5f));
            anim_button.AddFrame("button_1");


            // add the animations to engine
            mResources.AddAnimation("coin", a_coin);
            // Lookups use the keys given here, not the variable names: a_porcupine is stored as
            // porcupine_walk and anim_treasure_map as treasuremap. Coin is added just before
            // sparkle under the key coin.
            mResources.AddAnimation("sparkle", a_sparkle);
            mResources.AddAnimation("kitty_run", a_kitty_run);
            mResources.AddAnimation("kitty_idle", a_kitty_idle);
            mResources.AddAnimation("kitty_jump", a_kitty_jump);
            mResources.AddAnimation("kitty_climb", a_kitty_climb);
            // Each character gets five keys, run, idle, jump, climb and climb_idle, all sharing
            // the character's name as prefix.
            mResources.AddAnimation("kitty_climb_idle", a_kitty_climb_idle);

            mResources.AddAnimation("bunny_run", a_bunny_run);
            mResources.AddAnimation("bunny_idle", a_bunny_idle);
            mResources.AddAnimation("bunny_jump", a_bunny_jump);
            mResources.AddAnimation("bunny_climb", a_bunny_climb);
            mResources.AddAnimation("bunny_climb_idle", a_bunny_climb_idle);

            mResources.AddAnimation("dog_run", a_dog_run);
            mResources.AddAnimation("dog_idle", a_dog_idle);
            mResources.AddAnimation("dog_jump", a_dog_jump);
            mResources.AddAnimation("dog_climb", a_dog_climb);
            mResources.AddAnimation("dog_climb_idle", a_dog_climb_idle);

            mResources.AddAnimation("lizard_run", a_lizard_run);
            mResources.AddAnimation("lizard_idle", a_lizard_idle);
            mResources.AddAnimation("lizard_jump", a_lizard_jump);
            mResources.AddAnimation("lizard_climb", a_lizard_climb);
            mResources.AddAnimation("lizard_climb_idle", a_lizard_climb_idle);

            // Spikes and ball spikes are registered under plain names that match their texture
            // stems.
            mResources.AddAnimation("spikes", a_spikes);
            mResources.AddAnimation("ball_spikes", a_ball_spikes);

            mResources.AddAnimation("porcupine_walk", a_porcupine);

            // Both dragon animations are stored as dragon_idle and dragon_attack.
            mResources.AddAnimation("dragon_idle", a_dragon_idle);
            mResources.AddAnimation("dragon_attack", a_dragon_attack);

            // power ups
            mResources.AddAnimation("powerup_symbol", ani_pow);
            // These symbol keys are the ones GetResources asks for, so changing any of them here
            // needs the matching change there.
            mResources.AddAnimation("slow_down_symbol", ani_slowDown);
            mResources.AddAnimation("speed_up_symbol", ani_speedUp);
            mResources.AddAnimation("bomb_symbol", ani_bomb);
            mResources.AddAnimation("mine_symbol", ani_mine);
            mResources.AddAnimation("sheild_symbol", ani_sheild);

            // Fireball and bat are registered late in the list, although both were built earlier;
            // only the key matters for lookup.
            mResources.AddAnimation("fireball", a_fireball);
            mResources.AddAnimation("bat", a_bat);

            // The switch animations are keyed treasuremap, without an underscore, and button.
            mResources.AddAnimation("treasuremap", anim_treasure_map);
            mResources.AddAnimation("button", anim_button);

            // sounds
            mResources.AddSoundEffect("Sounds/Effects/ui_click", "ui_click");
            // Sound effects take the same path-then-key form; the three ui_ sounds come first.
            mResources.AddSoundEffect("Sounds/Effects/ui_snap", "ui_snap");
            mResources.AddSoundEffect("Sounds/Effects/ui_select", "ui_select");

            // Character sounds come in die and item pairs keyed cat, dog, rabbit and lizard, which
            // matches the portrait naming rather than the kitty and bunny animation keys.
            mResources.AddSoundEffect("Sounds/Effects/cat_die", "cat_die");
            mResources.AddSoundEffect("Sounds/Effects/cat_item", "cat_item");
            mResources.AddSoundEffect("Sounds/Effects/dog_die", "dog_die");
            mResources.AddSoundEffect("Sounds/Effects/dog_item", "dog_item");
            mResources.AddSoundEffect("Sounds/Effects/rabbit_die", "rabbit_die");
            mResources.AddSoundEffect("Sounds/Effects/rabbit_item", "rabbit_item");
            mResources.AddSoundEffect("Sounds/Effects/lizard_die", "lizard_die");
            mResources.AddSoundEffect("Sounds/Effects/lizard_item", "lizard_item");
            // Gameplay sounds for explosives, hazards, pickups, switches and goals follow, each
            // keyed by its file name.
            mResources.AddSoundEffect("Sounds/Effects/drop_explosive", "drop_explosive");
            mResources.AddSoundEffect("Sounds/Effects/hit_spikes", "hit_spikes");
            mResources.AddSoundEffect("Sounds/Effects/get_coin", "get_coin");
            mResources.AddSoundEffect("Sounds/Effects/get_item", "get_item");
            mResources.AddSoundEffect("Sounds/Effects/hit_switch", "hit_switch");
            mResources.AddSoundEffect("Sounds/Effects/explosion", "explosion");
            mResources.AddSoundEffect("Sounds/Effects/woosh", "woosh");
            mResources.AddSoundEffect("Sounds/Effects/get_goal", "get_goal");
            mResources.AddSoundEffect("Sounds/Effects/get_swap", "get_swap");
            mResources.AddSoundEffect("Sounds/Effects/hit_fire", "hit_fire");
            // The shield hit sound is keyed hit_shield, while the power-up textures and animations
            // use the sheild spelling.
            mResources.AddSoundEffect("Sounds/Effects/hit_shield", "hit_shield");
        }

        #endregion
    }
}
