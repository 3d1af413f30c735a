using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;

namespace KittyRun
{
	/// <summary>
	/// Shown when the game is over.
	/// </summary>
	class GameOverScreen : PetsMenuScreen
	{
		#region Variables

		/// <summary>
		/// Current buttons that where clicked this frame.
		/// </summary>
		bool[] mButtons = null;

		/// <summary>
		/// Last state of the buttons that we checked 
		/// </summary>
		bool[] mLastButtons = null;

		/// <summary>
		/// The players
		/// </summary>
		List<PlayerPawn> mPlayers;

		/// <summary>
		/// Hub images for each player
		/// </summary>
		Texture2D[] mPlayerHubs;

		/// <summary>
		/// Big font
		/// </summary>
		SpriteFont mFont = null;
		
		/// <summary>
		/// Game over image
		/// </summary>
		Texture2D mGameOverText;

		/// <summary>
		/// Background for the menu
		/// </summary>
		Texture2D mBackground;

		/// <summary>
		/// Counts the frames this screen has been alive
		/// </summary>
		int mLifeTimer = 0;

		/// <summary>
		/// Should we highlight the score?
		/// </summary>
		bool mHighlight;

		#region Sounds

		/// <summary>
		/// Goal sound effect
		/// </summary>
		int mSoundGoal;

		/// <summary>
		/// Coin sound effect
		/// </summary>
		int mSoundCoin;
		#endregion
		#endregion

		#region Functions

		/// <summary>
		/// Constructor
		/// </summary>
		public GameOverScreen()
		{
			// Create the player hubs
			mPlayerHubs = new Texture2D[4];
		}

		/// <summary>
		/// Setup this level.
		/// </summary>
		/// <param name="mResources">The ContentManager that holds all of our textures and fonts</param>
		public override void GetResources(ResourceLibrary mResources)
		{
			// Sounds
			mSoundGoal = mResources.GetSoundEffectID("get_goal");
			mSoundCoin = mResources.GetSoundEffectID("get_coin");

			// Grab the Game over text image
			mGameOverText = mResources.GetTexture("menu_game_over_text");

			// Grab the Background image
			mBackground = mResources.GetTexture("menu_background_2");

			// Setup the fonts
			mFont = mResources.GetFont(0);

			// Save the hubs
			mPlayerHubs[0] = mResources.GetTexture("hud_hub_kitty");
			mPlayerHubs[1] = mResources.GetTexture("hud_hub_dog");
			mPlayerHubs[2] = mResources.GetTexture("hud_hub_rabbit");
			mPlayerHubs[3] = mResources.GetTexture("hud_hub_lizard");

			// Call the parent's version
			base.GetResources(mResources);
		}

		/// <summary>
		/// Init stuff..
		/// </summary>
		/// <param name="mSettings"></param>
		public override void Initalize(Dictionary<string, int> mSettings)
		{
			// Reset the life timer
			mLifeTimer = 0;

			// Call parent
			base.Initalize(mSettings);
		}

		/// <summary>
		/// Update the game over screen
		/// </summary>
		/// <param name="mControllers">All the controllers in the game</param>
		/// <param name="mSettings">All the game settings</param>
		/// <param name="mResources">The game resources</param>
		/// <param name="mNewScreen">This is returned when we want the menu to change screens.</param>
		public override void Update(List<ControlManager> mControllers, Dictionary<string, int> mSettings, ResourceLibrary mResources, out string mNewScreen)
		{
			// Clear newscreen..
			mNewScreen = "";

			// Get the main controller
			int mMainController = 0;
			// If "main_controller" is missing, the index stays 0.
			mSettings.TryGetValue("main_controller", out mMainController);

			// Check input..
			bool[] CurrentButtons = mControllers[mMainController].GetState();

			// Click? Change screens.
			if (CurrentButtons[(int)Buttons.Start])
			{
				// Play sound
				mResources.GetSoundEffect(mSoundSelect).Play();

				// Go back ot game mode.
				mNewScreen = "game_mode_screen";
			}

			// Update our timer.
			mLifeTimer++;
		}

		/// <summary>
		/// Draw the game over screen
		/// </summary>
		/// <param name="mSpriteBatch">SpriteBatch object to use for drawing</param>
		/// <param name="mCamera">Camera to use for drawing</param>
		/// <param name="mResources">The ResourceLibrary with our textures and fonts</param>
		public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
		{
			// Clear the screen
			mSpriteBatch.GraphicsDevice.Clear(Color.Black);

			// Start drawing
			mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

			// Calulate the origin of the background to make drawing easier
			Vector2 mBackgroundOrigin = new Vector2(mBackground.Width, mBackground.Height) / 2.0f;

			//
			// Scroll the pictures
			const float mSpeed = 0.03f;
			// These are the same speeds and ±0.01 drift as on the main menu, so both backgrounds
			// move the same way.
			const float mSpeedB = 0.043f;
			const float mRadius = 0.01f;
			float u = (float)Math.Sin(mLifeTimer * mSpeed) * mRadius;
			float v = (float)Math.Cos(mLifeTimer * mSpeedB) * mRadius;
			u += 0.5f;
			v += 0.5f;

			// Draw the background
			mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(0.5f),
				 Color.Honeydew, 0, mBackgroundOrigin, new Vector2(1.0f), SpriteEffects.None);
			// This is a faint copy at alpha 64, scaled to 1.1, drawn over the Honeydew-tinted
			// still background.
			mCamera.DrawUI(mSpriteBatch, mBackground, new Vector2(u, v),
				new Color(255, 255, 255, 64), 0, mBackgroundOrigin, new Vector2(1.1f), SpriteEffects.None);

			//
			// Draw the game over text
			Vector2 mGameOverTextOrigin = new Vector2(mGameOverText.Width, mGameOverText.Height) / 2.0f;
			// The game-over text is centred on the screen at its natural size.
			mCamera.DrawUI(mSpriteBatch, mGameOverText, new Vector2(0.5f),
				 Color.White, 0, mGameOverTextOrigin, new Vector2(1.0f), SpriteEffects.None);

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
