using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;

namespace KittyRun
{
	/// <summary>
	/// The "main" screen of the game, from here you can go to other sub screens.
	/// </summary>
	class MainMenuScreen : PetsMenuScreen
	{
		#region Constructors
		public MainMenuScreen()
		{
		}
		#endregion

		#region Variables

		#region Images

		/// <summary>
		/// Title image
		/// </summary>
		Texture2D mTitle;

		/// <summary>
		/// Background for the menu
		/// </summary>
		Texture2D mBackground;

		/// <summary>
		/// Play text image
		/// </summary>
		Texture2D mPlayText;

		/// <summary>
		/// Buy game text image
		/// </summary>
		Texture2D mBuyGameText;

		/// <summary>
		/// Options text image
		/// </summary>
		Texture2D mOptionsText;

		/// <summary>
		/// Quit Game image
		/// </summary>
		Texture2D mExitText;

		/// <summary>
		/// Instructions menu text
		/// </summary>
		Texture2D mInstructionsText;
		#endregion

		#region Effects

		/// <summary>
		/// Color effect
		/// </summary>
		Effect mColorEffect;
		#endregion

		/// <summary>
		/// Counts the frames this screen has been alive
		/// </summary>
		int mLifeTimer = 0;

		/// <summary>
		/// Current buttons that where clicked this frame.
		/// </summary>
		bool[] mButtons = null;

		/// <summary>
		/// Last state of the buttons that we checked 
		/// </summary>
		bool[] mLastButtons = null;

		/// <summary>
		/// Have we loaded the saved game yet? 
		/// </summary>
		private bool SaveGameOpen = false;

		/// <summary>
		/// Big font
		/// </summary>
		SpriteFont mFont = null;

		/// <summary>
		/// Lifetime
		/// </summary>
		float mTimer = 0;

		/// <summary>
		/// Current option were are in
		/// </summary>
		int mCurrentOption = 0;

		/// <summary>
		/// Scale of selected text
		/// </summary>
		float mTextScale0 = 0.7f;

		/// <summary>
		/// Scale of selected text
		/// </summary>
		float mTextScale1 = 0.7f;

		/// <summary>
		/// Scale of selected text
		/// </summary>
		float mTextScale2 = 0.7f;

		/// <summary>
		/// Scale of selected text
		/// </summary>
		float mTextScale3 = 0.7f;

		/// <summary>
		/// Color of selected text
		/// </summary>
		Color mTextColor0 = Color.Gray;

		/// <summary>
		/// Color of selected text
		/// </summary>
		Color mTextColor1 = Color.Gray;

		/// <summary>
		/// Color of selected text
		/// </summary>
		Color mTextColor2 = Color.Gray;

		/// <summary>
		/// Color of selected text
		/// </summary>
		Color mTextColor3 = Color.Gray;
		#endregion

		#region Functions

		/// <summary>
		/// Start the title song and reset the text
		/// </summary>
		public override void Initalize(Dictionary<string, int> mSettings)
		{
			//just make sure songs have stopped if called from pause menu screen
			AudioManager.SetSong(0);

			// Set the text scales
			mTextScale0 = 0.7f;
			mTextScale1 = 0.7f;
			mTextScale2 = 0.7f;
			mTextScale3 = 0.7f;

			// set the text colors
			mTextColor0 = Color.Gray;
			mTextColor1 = Color.Gray;
			mTextColor2 = Color.Gray;
			mTextColor3 = Color.Gray;

			base.Initalize(mSettings);
		}

		/// <summary>
		/// Set up our variables for the play screen.
		/// </summary>
		/// <param name="mResources">The ContentManager that holds all of our textures and fonts</param>
		public override void GetResources(ResourceLibrary mResources)
		{
			// Setup the fonts
			mFont = mResources.GetFont(0);

			//Get the title graphics
			mTitle = mResources.GetTexture("menu_box_title");

			// Grab the Background image
			mBackground = mResources.GetTexture("menu_background_1");

			// Get our effect
			mColorEffect = mResources.GetEffect("ColorEffect");

			// Grab the Instructions text image
			mInstructionsText = mResources.GetTexture("menu_box_instructions");

			// Get the PLay text image
			mPlayText = mResources.GetTexture("menu_box_play_game");

			// Grab the Options text image
			mOptionsText = mResources.GetTexture("menu_box_options");

			// Grab the Quit text image
			mExitText = mResources.GetTexture("menu_box_exit");

			// Grab the Buy game text image
			mBuyGameText = mResources.GetTexture("menu_box_purchase");

			// Call the parent's version
			base.GetResources(mResources);
		}

		/// <summary>
		/// Update the main menu screen
		/// </summary>
		/// <param name="mControllers">All the controllers in the game</param>
		/// <param name="mSettings">All the game settings</param>
		/// <param name="mResources">The game resources</param>
		/// <param name="mNewScreen">This is returned when we want the menu to change screens.</param>
		public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
		{
			// Load the saved game once
			if (SaveGameOpen == false)
			{
				// The score file is loaded only on the first Update after this screen is created,
				// and the flag below keeps it from reloading every frame. Returning to this screen
				// through Initalize does not reset the flag.
				ScoreBoardManager.FileIO("load", mSettings);

				//stop from this happening over and over
				SaveGameOpen = true;
			}

			// Get the main controller
			int mMainController = 0;
			// If "main_controller" is missing, TryGetValue leaves the index at 0, so the first
			// controller is used.
			mSettings.TryGetValue("main_controller", out mMainController);

			mNewScreen = "";

			//
			// Check what direction we went, then switch screens.
			//

			//store the controls
			mLastButtons = mControllers[mMainController].GetLastState();
			// Both states are read before the checks below, so Up and Down only react on the frame
			// the button goes from up to down. Holding a button does not scroll the menu.
			mButtons = mControllers[mMainController].GetState();

			//check to make sure we pressed the screen
			if (mButtons[(int)Buttons.Down] && !mLastButtons[(int)Buttons.Down])
			{
				// Reset timer
				mTimer = 0;

				// Go forwards in the menu screens
				mCurrentOption++;
				// Play sound...
				mResources.GetSoundEffect(mSoundClick).Play();
			}
			else if (mButtons[(int)Buttons.Up] && !mLastButtons[(int)Buttons.Up])
			{
				// Reset timer
				mTimer = 0;

				// Go going back in the menu screens
				mCurrentOption--;
				// Play sound...
				mResources.GetSoundEffect(mSoundClick).Play();
			}

			// Loop through our options 
			if (Guide.IsTrialMode)
			{
				// Trial mode shows four entries (play, instructions, buy, exit), so the index
				// wraps over 0..3. The full game shows three entries, so it wraps over 0..2. These
				// ranges must match the entries drawn in Draw.
				if (mCurrentOption < 0)
					mCurrentOption = 3;
				if (mCurrentOption > 3)
					mCurrentOption = 0;
			}
			else
			{
				if (mCurrentOption < 0)
					mCurrentOption = 2;
				if (mCurrentOption > 2)
					mCurrentOption = 0;
			}

			// Set the text scales
			mTextScale0 = 0.7f;
			// Every option is reset to its idle look each frame. Only the selected option is then
			// given the pulsing scale and white colour.
			mTextScale1 = 0.7f;
			mTextScale2 = 0.7f;
			mTextScale3 = 0.7f;

			// set the text colors
			mTextColor0 = Color.Gray;
			mTextColor1 = Color.Gray;
			mTextColor2 = Color.Gray;
			mTextColor3 = Color.Gray;

			// Calculate the scale for the selected menu option
			float mTextScale = (float)(Math.Cos(mTimer * 0.07f) / 20.0f) + 0.7f;

			// Change the scale of the selected text
			if (mCurrentOption == 0)
			{
				// Set the text colors
				mTextColor0 = Color.White;
				mTextScale0 = mTextScale;
			}
			else if (mCurrentOption == 1)
			{
				// Set the text colors
				mTextColor1 = Color.White;
				mTextScale1 = mTextScale;
			}
			else if (mCurrentOption == 2)
			{
				// Set the text colors
				mTextColor2 = Color.White;
				mTextScale2 = mTextScale;
			}
			else if (mCurrentOption == 3)
			{
				// Set the text colors
				mTextColor3 = Color.White;
				mTextScale3 = mTextScale;
			}

			// Check for main menu selection...
			if (mButtons[(int)Buttons.Start])
			{
				// Play sound...
				mResources.GetSoundEffect(mSoundSelect).Play();

				// Play game
				if (mCurrentOption == 0)
				{
					// The returned name must match a screen the caller knows. An empty string
					// means the screen stays the same.
					mNewScreen = ("game_mode_screen");
				}
					// Go to the instructions
				else if (mCurrentOption == 1)
				{
					mNewScreen = ("instructions_screen");
				}
					// Buy the game in trial mode, else quit
				else if (mCurrentOption == 2)
				{
					//check to see if this is a trial mode
					// If so, go to the buy game screen
					bool mTrialMode = true;
					// In the full game only three entries exist, so index 2 is the exit entry and
					// quits the game.
					if (Guide.IsTrialMode && mTrialMode)
						mNewScreen = ("buy_game_screen");
					else
						KittyRunGame.mQuit = true;
				}
					// Quit. Pretty obvious..
				else if (mCurrentOption == 3)
				{
					//check to see if this is a trial mode
					// If so, go to the buy game screen
					bool mTrialMode = true;
					// Index 3 can only be reached in trial mode.
					if (Guide.IsTrialMode && mTrialMode)
						mNewScreen = ("buy_game_screen");
					else
						KittyRunGame.mQuit = true;
				}
			}

			//
			// Update the timers
			//
			// Text timer.
			mTimer++;
			// Lifetimer
			mLifeTimer++;
		}

		/// <summary>
		/// Draw the menu, lots of boring code here. Mostly just draws all the text
		/// where we want it.
		/// </summary>
		/// <param name="mSpriteBatch">SpriteBatch object to use for drawing</param>
		/// <param name="mCamera">Camera to use for drawing</param>
		/// <param name="mResources">The ResourceLibrary with our textures and fonts</param>
		public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
		{
			// Clear the screen
			mSpriteBatch.GraphicsDevice.Clear(Color.White);

			// Start drawing
			mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

			// Calulate the origin of the background to make drawing easier
			Vector2 mBackgroundOrigin = new Vector2(mBackground.Width, mBackground.Height) / 2.0f;
			Vector2 mTitleOrigin = new Vector2(mTitle.Width, mTitle.Height) / 2.0f;
			Vector2 mPlayTextOrigin = new Vector2(mPlayText.Width, mPlayText.Height) / 2.0f;
			Vector2 mOptionsTextOrigin = new Vector2(mOptionsText.Width, mOptionsText.Height) / 2.0f;
			Vector2 mInstructionsTextOrigin = new Vector2(mInstructionsText.Width, mInstructionsText.Height) / 2.0f;
			Vector2 mCreditsTextOrigin = new Vector2(mExitText.Width, mExitText.Height) / 2.0f;
			Vector2 mBuyGameTextOrigin = new Vector2(mBuyGameText.Width, mBuyGameText.Height) / 2.0f;

			// Scroll the pictures
			float u = (float)Math.Sin(mLifeTimer * 0.03f) * 0.01f;
			float v = (float)Math.Cos(mLifeTimer * 0.043f) * 0.01f;
			u += 0.5f;
			v += 0.5f;

			// Draw the background
			mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f),
				 Color.White, 0, mBackgroundOrigin, new Vector2(1.0f), SpriteEffects.None);
			// This second copy is drawn at alpha 64 (about 25%) and 1.1 times larger, over the
			// still copy, to give a slow shimmer.
			mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(u, v),
				new Color(255, 255, 255, 64), 0, mBackgroundOrigin, new Vector2(1.1f), SpriteEffects.None);

			//Draw the logo
			mCamera.DrawUI(mSpriteBatch, mTitle, new Vector2(0.5f, 0.35f),
				 Color.White, 0, mTitleOrigin, new Vector2(0.5f), SpriteEffects.None);

			// The positions step by 0.07. In the full game, the exit image moves up to the third
			// slot and uses colour and scale slot 2, which matches the three-entry wrap in Update.
			if (Guide.IsTrialMode)
			{
				// Draw the text
				mCamera.DrawUI(mSpriteBatch, mPlayText, new Vector2(0.5f, 0.6f),
					mTextColor0, 0, mPlayTextOrigin, new Vector2(mTextScale0), SpriteEffects.None);
				mCamera.DrawUI(mSpriteBatch, mInstructionsText, new Vector2(0.5f, 0.67f),
					mTextColor1, 0, mInstructionsTextOrigin, new Vector2(mTextScale1), SpriteEffects.None);
				mCamera.DrawUI(mSpriteBatch, mBuyGameText, new Vector2(0.5f, 0.74f),
					mTextColor2, 0, mBuyGameTextOrigin, new Vector2(mTextScale2), SpriteEffects.None);
				mCamera.DrawUI(mSpriteBatch, mExitText, new Vector2(0.5f, 0.81f),
					mTextColor3, 0, mCreditsTextOrigin, new Vector2(mTextScale3), SpriteEffects.None);
			}
			else
			{
				// Draw the text
				mCamera.DrawUI(mSpriteBatch, mPlayText, new Vector2(0.5f, 0.6f),
					mTextColor0, 0, mPlayTextOrigin, new Vector2(mTextScale0), SpriteEffects.None);
				mCamera.DrawUI(mSpriteBatch, mInstructionsText, new Vector2(0.5f, 0.67f),
					mTextColor1, 0, mInstructionsTextOrigin, new Vector2(mTextScale1), SpriteEffects.None);
				mCamera.DrawUI(mSpriteBatch, mExitText, new Vector2(0.5f, 0.74f),
					mTextColor2, 0, mCreditsTextOrigin, new Vector2(mTextScale2), SpriteEffects.None);
			}

			if (gamer != null)
				mCamera.DrawUI(mSpriteBatch,
					mGamerProfile.GamerPicture,
					new Vector2(0.85f, 0.1f), Color.White, 0, Vector2.Zero, new Vector2(1.0f) * 0.5f, SpriteEffects.None);

			// Stop drawing the menus
			mSpriteBatch.End();
		}
		#endregion
	}
}
