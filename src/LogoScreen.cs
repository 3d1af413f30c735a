using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;

namespace KittyRun
{
	/// <summary>
	/// Shows the logo before the loading screen.
	/// </summary>
	class LogoScreen : PetsMenuScreen
	{
		#region Constructors
		public LogoScreen()
		{

		}
		#endregion

		#region Variables

		#region Images

		/// <summary>
		/// Logo graphic
		/// </summary>
		Texture2D mTitle;
		#endregion

		#region Effects

		/// <summary>
		/// Effect to draw
		/// </summary>
		Effect mColorEffect;
		#endregion

		/// <summary>
		/// The timeout for this screen.  
		/// </summary>
		int mLifeTimer = 0;

		/// <summary>
		/// Determine when it's time to zoom and so forth..
		/// </summary>
		LogoMovie mLogoAnimator;

		/// <summary>
		/// Values of the lifetimer, aka timeout for this screen
		/// </summary>
		float mTimer = 0;

		/// <summary>
		/// Current option were are in
		/// </summary>
		int mCurrentOption = 0;
		#endregion

		#region Functions

		/// <summary>
		/// Start all the logo pictures.
		/// </summary>
		/// <param name="mSettings"></param>
		public override void Initalize(Dictionary<string, int> mSettings)
		{
			// Start the main logo's movie
			mLogoAnimator = new LogoMovie();
			mLogoAnimator.Play((int)LogoMovie.mAlphaChoice.Alpha);
			
			// Initalize our parent
			base.Initalize(mSettings);
		}

		/// <summary>
		/// Setup this level.
		/// </summary>
		/// <param name="mResources">The ContentManager that holds all of our textures and fonts</param>
		public override void GetResources(ResourceLibrary mResources)
		{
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
			// New screen
			mNewScreen = "";

			// No input here, after a set time we go on to the loading screen.
			if (mTimer > 300)
			{
				// 300 frames is longer than the 180-frame movie, so the finished logo stays on
				// screen for about 120 frames before the loading screen starts.
				mNewScreen = ("loading_screen");
			}
			
			//
			// Update the logo animator.
			//
			mLogoAnimator.Update(1);

			//
			// Update the timers
			//
			// Text timer.
			mTimer++;
			// Lifetimer
			mLifeTimer++;
		}

		/// <summary>
		/// Draw the logo, fading and scaling it in.
		/// </summary>
		/// <param name="mSpriteBatch">SpriteBatch object to use for drawing</param>
		/// <param name="mCamera">Camera to use for drawing</param>
		/// <param name="mResources">The ResourceLibrary with our textures and fonts</param>
		public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
		{
			// Get the logo graphic
			mTitle = KittyRunGame.mLogoGraphic;

			// Clear the screen
			mSpriteBatch.GraphicsDevice.Clear(Color.White);

			// Start drawing
			mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

			// Choose the appropate alpha and scale
			byte mAlpha = (byte)(mLogoAnimator.GetScalar((int)LogoMovie.mAlphaChoice.Alpha) * 255);

			// Get the scalar for the logo scale
			float mLogoScale = mLogoAnimator.GetScalar((int)LogoMovie.mAlphaChoice.Scale);

			// Calculate logo values
			Vector2 mLogoOrigin = new Vector2(mTitle.Width, mTitle.Height) / 2.0f;

			// Draw the logo
			mCamera.DrawUI(mSpriteBatch, mTitle, new Vector2(0.5f, 0.43f),
				new Color((byte)255, (byte)255, (byte)255, mAlpha), 0, mLogoOrigin, new Vector2(mLogoScale), SpriteEffects.None);

			// Stop drawing
			mSpriteBatch.End();
		}

		/// <summary>
		/// Fades and scales the logo, and plays the start sound.
		/// </summary>
		class LogoMovie : Movie
		{
			/// <summary>
			/// The movie's layers.
			/// </summary>
			public enum mAlphaChoice
			{
				Alpha = 0,
				Scale = 1
			}

			public LogoMovie() : base(180)
			{
				//here is where we will control the fade efect
				AddScalar(0.0f, 0.0f, 0, 20, 1.0f, (int)mAlphaChoice.Alpha);
				// The logo is invisible for frames 0 to 20, fades in from frame 20 to 120, and
				// stays fully shown until frame 180.
				AddScalar(0.0f, 1.0f, 20, 120, 2.0f, (int)mAlphaChoice.Alpha);
				AddScalar(1.0f, 1.0f, 120, 180, 1.0f, (int)mAlphaChoice.Alpha);

				//here is where we control the scale efect
				AddScalar(0.7f, 0.7f, 0, 20, 1.0f, (int)mAlphaChoice.Scale);
				// The scale grows from 0.7 to 1.1 between frames 20 and 120, settles back to 1.0
				// by frame 160, and then holds.
				AddScalar(0.7f, 1.1f, 20, 120, -4.0f, (int)mAlphaChoice.Scale);
				AddScalar(1.1f, 1.0f, 120, 160, 2.0f, (int)mAlphaChoice.Scale);
				AddScalar(1.0f, 1.0f, 160, 180, 1.0f, (int)mAlphaChoice.Scale);

				// The sound is triggered at frame 100, during the fade-in. The empty-named
				// function one frame later matches nothing in Functions.
				AddFunction("sound", 100, 0);	//play a sound during that big fade...
				AddFunction("", 101, 0);
			}

			// Play the start sound when the movie calls for it
			public override void Functions(string mFunctionName)
			{
				// Only the name "sound" is handled here. Any other name is just passed on to the
				// base class.
				if (mFunctionName == "sound")
					KittyRunGame.mStartSound.Play();

				// Call base
				base.Functions(mFunctionName);
			}
		}
		#endregion
	}
}
