/*
 * World owns the levels, a list of pawns that is passed into whichever level is activated, one
 * ParticleManager and the shared Camera. SetLevel selects a level by index, resets it with the
 * global pawns and initializes it with the settings, the controllers and this World. Update and
 * Draw forward each frame to the current level, then to the particles and the camera.
 * mCurrentLevel starts at -1, so SetLevel with a valid index has to run before Update, Draw or
 * TestDraw. Those three methods index mLevels with it directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace KittyRun.Engine
{
    class World
    {
        List<Level> mLevels;
        List<Pawn> mGlobalPawns;
        ParticleManager mParticleManager;

        /// <summary>
        /// -1 means no level is active. SetLevel accepts -1 and then skips the reset and initialize
        /// steps.
        /// </summary>
        int mCurrentLevel = -1;

        Camera mCamera;

        public World(Camera mCamera)
        {
            mLevels = new List<Level>(100);
            mGlobalPawns = new List<Pawn>(100);
            mParticleManager = new ParticleManager();
            this.mCamera = mCamera;
        }

        public void Reset()
        {
            // Clears only the global pawns and the camera. Added levels stay in mLevels.
            mGlobalPawns.Clear();
            mCamera.Reset();
        }

        public void GetResources(ResourceLibrary mResources)
        {
            for (int i = 0; i < mLevels.Count; i++)
            {
                mLevels[i].GetResources(mResources);
            }

            for (int i = 0; i < mGlobalPawns.Count; i++)
            {
                mGlobalPawns[i].GetResources(mResources);
            }
        }

        public void AddLevel(Level mNewLevel)
        {
            mLevels.Add(mNewLevel);
        }

        public void AddPawn(Pawn mNewPawn)
        {
            mGlobalPawns.Add(mNewPawn);
        }

        public void SetLevel(int mLevelID, Dictionary<string, int> mSettings, ControlManager[] mControlManagers, ResourceLibrary mResources)
        {
            mCurrentLevel = mLevelID;

            if(mCurrentLevel != -1)
            {
                // The level is reset with the global pawns before it is initialized. Initalize
                // therefore runs on a level that already holds them.
                mLevels[mCurrentLevel].Reset(mGlobalPawns);
                mLevels[mCurrentLevel].Initalize(mSettings, this, mCamera, mControlManagers, mResources);
            }
        }

        public void Update(GameTime mGameTime, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            Level level = mLevels[mCurrentLevel];
            level.Update(mGameTime, mParticleManager, mResources, mSettings);

            // The particle manager receives the fixed vector (0, 700) every frame.
            mParticleManager.Update(mGameTime, new Vector2(0f, 700f));

            // The camera updates after the level, using the level's mBoundary, so it sees
            // positions from this frame's level update.
            mCamera.Update(mGameTime, level.mBoundary);
        }

        public void Draw(SpriteBatch mSpriteBatch, ResourceLibrary mGraphicsLibrary)
        {
            Level level = mLevels[mCurrentLevel];

            // The level layers are drawn first, each through its own call. This World then opens a
            // separate Deferred batch, so particles and front pawns appear over the background and
            // foreground. Pawns are drawn after particles and so sit on top of them.
            level.DrawPreProcess(mSpriteBatch, mGraphicsLibrary, mCamera);

            level.DrawBackground(mSpriteBatch, mGraphicsLibrary, mCamera);
            level.DrawForeground(mSpriteBatch, mGraphicsLibrary, mCamera);

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            mParticleManager.Draw(mSpriteBatch, mCamera, mGraphicsLibrary);
            level.DrawPawnsFront(mSpriteBatch, Vector2.Zero, Vector2.One, 1f, mCamera, mGraphicsLibrary);

            mSpriteBatch.End();
        }

        /// <summary>
        /// An alternative draw path that puts the level's TestDraw output and its pawns into a
        /// single batch.
        /// </summary>
        public void TestDraw(SpriteBatch mSpriteBatch, ResourceLibrary mGraphicsLibrary)
        {
            Level level = mLevels[mCurrentLevel];

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            level.TestDraw(mSpriteBatch, mGraphicsLibrary, mCamera);
            level.TestDrawPawns(mSpriteBatch, mCamera, mGraphicsLibrary);

            mSpriteBatch.End();
        }
    }
}
