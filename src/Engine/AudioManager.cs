using System.Collections.Generic;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace KittyRun.Engine
{
	/// <summary>
	/// Plays the background music.
	/// </summary>
	class AudioManager
	{
		#region Variables

		/// <summary>
		/// The currently playing song.
		/// </summary>
		static Song mCurrentSong = null;
		
		/// <summary>
		/// The identifier for the current song that is playing
		/// </summary>
		static int mCurrentSongID = -1;

		/// <summary>
		/// The song list.
		/// </summary>
		static List<Song> mSongList = null;

		/// <summary>
		/// The content manager, taken from the Engine class's game object.
		/// </summary>
		static ContentManager mContent = null;

		/// <summary>
		/// Has the game started?
		/// </summary>
		static bool mEnabled = false;

		/// <summary>
		/// Have the songs been loaded?
		/// </summary>
		static bool mContentLoaded = false;

		/// <summary>
		/// The song waiting to be played, -1 for none.
		/// </summary>
		static int mQueuedSong = -1;

		/// <summary>
		/// Is the music muted?
		/// </summary>
		public static bool mMute = false;
		#endregion

		#region Properties

		/// <summary>
		/// Set when the game has started.
		/// </summary>
		public static bool GameStarted
		{
			set { mEnabled = value; }
		}
		#endregion

		#region Functions

		/// <summary>
		/// Gets the content manager and passes it to this class.
		/// </summary>
		/// <param name="mNewContent"></param>
		public static void Set(ContentManager mNewContent)
		{
			mContent = mNewContent;
		}

		/// <summary>
		/// Initialized the song list.
		/// </summary>
		public static void Initalize()
		{
			//initalize the song list
			mSongList = new List<Song>(40);
		}

		/// <summary>
		/// Plays the queued song once the content is loaded.
		/// </summary>
		public static void Update()
		{
			// Activate any new songs
			if (mQueuedSong != -1 && mContentLoaded)
				if (PlaySong(mQueuedSong) == true)
				{
					//stop queuing songs...
					mQueuedSong = -1;
				}
		}

		/// <summary>
		/// Load all the songs.
		/// </summary>
		public static void LoadContent()
		{
			// The order of these loads sets the song IDs used by SetSong: 0 is the title song, 1
			// to 3 are ice, 4 and 5 are jungle, and 6 is attack.
			mSongList.Add(mContent.Load<Song>("Sounds/Music/title"));
			mSongList.Add(mContent.Load<Song>("Sounds/Music/ice0"));
			mSongList.Add(mContent.Load<Song>("Sounds/Music/ice1"));
			mSongList.Add(mContent.Load<Song>("Sounds/Music/ice2"));
			mSongList.Add(mContent.Load<Song>("Sounds/Music/jungle0"));
			mSongList.Add(mContent.Load<Song>("Sounds/Music/jungle1"));
			mSongList.Add(mContent.Load<Song>("Sounds/Music/attack"));
			// Update will not start any queued song until this flag is set, so SetSong can be
			// called before loading.
			mContentLoaded = true;
		}

		/// <summary>
		/// Pause the currently playing song.
		/// </summary>
		public static void Pause()
		{
			// If a song is playing, pause it.
			if (mCurrentSong != null)
			{
				MediaPlayer.Pause();
			}

		}

		/// <summary>
		/// Resume the currently paused song.
		/// </summary>
		public static void Resume()
		{
			// If a song is playing, resume it.
			if (mCurrentSong != null)
			{
				MediaPlayer.Resume();
				MediaPlayer.IsRepeating = true;
			}

		}

		/// <summary>
		/// Used to set the currently playing song. 
		/// Here are all the following songs.
		/// 0 - Title screen
		/// 1 to 3 - The Ice world.
		/// 4 and 5 - The Jungle world.
		/// 6 - Attack
		/// </summary>
		/// <param name="mID">The song to play.</param>
		private static bool PlaySong(int mID)
		{
			// Only play the song if a new one is selected.
			if (mCurrentSongID != mID && mID < mSongList.Count && mMute == false)
			{
				mCurrentSongID = mID;

				// Load the hwncoming song
				mCurrentSong = mSongList[mID];

				// Play the song
				MediaPlayer.Play(mCurrentSong);
				// Repeat is set after Play, so the song loops.
				MediaPlayer.IsRepeating = true;

				// Set the volume
				MediaPlayer.Volume = 0.3f;

				// Resume playing...
				MediaPlayer.Resume();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Queue a song to be played.
		/// </summary>
		/// <param name="mID">The song to play.</param>
		public static void SetSong(int mID)
		{
			// Queue the new song..
			mQueuedSong = mID;
		}
		#endregion
	}
}
