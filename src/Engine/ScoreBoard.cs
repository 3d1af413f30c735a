using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace KittyRun.Engine
{
	/// <summary>
	/// A single entry in the score table.
	/// </summary>
	[Serializable]
	public struct GameScore
	{
		/// <summary>
		/// A lower Score ranks higher in this table. See AddScore and ScoreComparison.
		/// </summary>
		public int Score;
		public string Name;
		public DateTime Date;

		/// <summary>
		/// Constructor for the structure...
		/// </summary>
		/// <param name="mName">The players name.</param>
		/// <param name="mScore">The score.</param>
		/// <param name="mDate">When the score was made.</param>
		public GameScore(string mName, int mScore, DateTime mDate)
		{
			Name = mName;
			Score = mScore;
			Date = mDate;
		}
	}

	/// <summary>
	/// Table of the best scores.
	/// </summary>
	public class ScoreBoard
	{
		#region Variables

		/// <summary>
		/// Should we highlight the last one?
		/// </summary>
		public bool mHighlight = false;

		/// <summary>
		/// The scores.
		/// </summary>
		List<GameScore> mScoreTable;
		#endregion

		#region Functions

		/// <summary>
		/// Constructor
		/// </summary>
		public ScoreBoard()
		{
			// Create the table
			mScoreTable = new List<GameScore>(11);

			// Add known scores
			mScoreTable.Add(new GameScore("Alan 'Dutch' Schaefer", 300000, new DateTime(0)));
			// The tick values 0 to 9 give the equal default scores a fixed order through the date
			// tie-break.
			mScoreTable.Add(new GameScore("Douglas Quaid", 300000, new DateTime(1)));
			mScoreTable.Add(new GameScore("Victor Fries", 300000, new DateTime(2)));
			mScoreTable.Add(new GameScore("Howard Langston", 300000, new DateTime(3)));
			mScoreTable.Add(new GameScore("John Matrix", 300000, new DateTime(4)));
			mScoreTable.Add(new GameScore("Adam Gibson", 300000, new DateTime(5)));
			mScoreTable.Add(new GameScore("John Kimble", 300000, new DateTime(6)));
			mScoreTable.Add(new GameScore("Jack Slater", 300000, new DateTime(7)));
			mScoreTable.Add(new GameScore("Ivan Danko", 300000, new DateTime(8)));
			mScoreTable.Add(new GameScore("John Kruger", 300000, new DateTime(9)));
		}

		/// <summary>
		/// Try to add a score to the listing.
		/// </summary>
		/// <param name="mName">The players name.</param>
		/// <param name="mScore">The new score.</param>
		/// <returns>True if the score was added.</returns>
		public bool AddScore(string mName, int mScore)
		{
			// Order the list
			mScoreTable.Sort(ScoreComparison);

			// Reset the highlight
			mHighlight = false;

			// Only save the new score if it is lower than the last one there.
			if (mScoreTable[mScoreTable.Count - 1].Score > mScore)
			{
				// Create the new score
				GameScore mNewScore = new GameScore(mName, mScore, DateTime.Now);

				// The table briefly holds 11 entries here, which is why it was created with a
				// capacity of 11. It is trimmed back to 10 below.
				mScoreTable.Add(mNewScore);

				// Order the list
				mScoreTable.Sort(ScoreComparison);

				// Remove the last item
				mScoreTable.RemoveAt(mScoreTable.Count - 1);

				// The new entry can rank anywhere in the table, not only last. The flag only says
				// that a score was added this call.
				mHighlight = true;
				return true;
			}
			// A score equal to or above the current last entry is rejected, and the table is
			// unchanged apart from being sorted.
			return false;
		}

		/// <summary>
		/// Used for sorting the score list.
		/// </summary>
		static int ScoreComparison(GameScore a, GameScore b)
		{
			// Sort by score
			if (a.Score > b.Score)
				return 1;

			// Sorting is ascending, so the lowest score comes first. For equal scores the earlier
			// date comes first, so a new score never pushes out an older equal one.
			if (a.Score < b.Score)
				return -1;

			// Sort by date
			if (a.Date > b.Date)
				return 1;

			if (a.Date < b.Date)
				return -1;

			return 0;
		}

		/// <summary>
		/// Set the score at a position in the table.
		/// </summary>
		/// <param name="score">The score.</param>
		/// <param name="position">Position in the table.</param>
		public void SetScore(GameScore score, int position)
		{
			// Set the score
			mScoreTable[position] = score;
		}

		/// <summary>
		/// Get all the scores.
		/// </summary>
		public GameScore[] GetScores()
		{
			// This returns a copy of the list, so changing the array does not change the table.
			// Use SetScore for that.
			return mScoreTable.ToArray();
		}
		#endregion
	}
}
