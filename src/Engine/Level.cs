/*
 * Runs one level's simulation and drawing over three lists: solid geometry, triggers, and the
 * pawns local to this level. Each Update first advances pawn physics. It then resolves overlaps in
 * GenerateCollisions and records trigger contacts in CheckTriggers. Last, it runs pawn logic and
 * drops pawns that report themselves dead, so collision and trigger results are in place before
 * logic reads them. GetResources stores the resource library, and Update stores the particle
 * manager; GenerateCollisions passes both on to GetHit. Subclasses fill the lists through the Add
 * methods and override Initalize and the draw hooks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun.Engine
{
    //--------------------------------------------------------------------------
    //
    // Level
    //
    //--------------------------------------------------------------------------
    abstract class Level
    {
        // level resources
        Texture2D mBlockTexture = null;
        Texture2D mCircleTexture = null;

        protected List<Geometry> mGeometryList = null;
        protected List<Trigger> mTriggerList = null;
        protected List<Pawn> mLocalPawns = null;

        public Vector2 mBoundary;

        // Local Versions
        ResourceLibrary mResources;
        /// <summary>
        /// Kept as fields because GenerateCollisions takes no parameters but must hand the resource
        /// library and particle manager to Pawn.GetHit; the library is set in GetResources and the
        /// particle manager on every Update.
        /// </summary>
        ParticleManager mParticleManager;

        public Level()
        {
            // Capacity 100 only presizes the lists; they grow if more items are added.
            mGeometryList = new List<Geometry>(100);
            mTriggerList = new List<Trigger>(100);
            mLocalPawns = new List<Pawn>(100);

        }

        /// <summary>
        /// Replaces the local pawns with those of the given list, in the same order; the Pawn
        /// objects are shared, but later adds or removals on either list do not touch the other.
        /// </summary>
        public void Reset(List<Pawn> mGlobalPawns)
        {
            // Clear out the pawns
            mLocalPawns.Clear();

            // Add all the pawns to the local array
            for (int c = 0; c < mGlobalPawns.Count; c++)
            {
                mLocalPawns.Add(mGlobalPawns[c]);
            }
        }

        public virtual void Initalize(Dictionary<string,int> mSettings, World mWorld, Camera mCamera, ControlManager[] mControlManagers, ResourceLibrary mResources) { }

        /// <summary>
        /// Overrides call this base version so mResources is stored; until it runs, GetHit in
        /// GenerateCollisions receives a null library.
        /// </summary>
        public virtual void GetResources(ResourceLibrary mResources)
        {
            mBlockTexture = mResources.GetTexture("testblock");
            mCircleTexture = mResources.GetTexture("testcircle");
            this.mResources = mResources;
        }

        public void AddPawn(Pawn mNewPawn) { mLocalPawns.Add(mNewPawn); }
        public void AddGeometry(Geometry mNewGeometry) { mGeometryList.Add(mNewGeometry); }
        public void AddTrigger(Trigger mNewTrigger) { mTriggerList.Add(mNewTrigger); }
        public List<Geometry> GetGeometry() { return mGeometryList; }
        public List<Trigger> GetTriggers() { return mTriggerList; }

        /// <summary>
        /// A pawn whose GetDeadTest is true still moved and took part in collisions and triggers
        /// this frame; it is only removed in the final loop.
        /// </summary>
        public virtual void Update(GameTime mGameTime, ParticleManager mParticleManager, ResourceLibrary mResources, Dictionary<string, int> mSettings)
        {
            // Store local variables
            this.mParticleManager = mParticleManager;

            // Update pawns physics
            for (int c = 0; c < mLocalPawns.Count; c++)
            {
                mLocalPawns[c].UpdatePhysics(mGameTime, this);
            }

            // Generate collision results
            GenerateCollisions();

            // Run trigger checks
            CheckTriggers();

            // Update pawns logic
            for (int c = 0; c < mLocalPawns.Count; c++)
            {
                if (mLocalPawns[c].GetDeadTest() == false)
                {
                    mLocalPawns[c].UpdateLogic(mGameTime, this, mParticleManager, mResources, mLocalPawns);
                }
                else
                {
                    // Removing index c shifts the next pawn down into c, so c-- makes the loop
                    // revisit that index; removing index 2 of 5 moves the old index 3 to 2, which
                    // would otherwise be skipped.
                    mLocalPawns[c].mAlive = false;
                    mLocalPawns[c].Deleted = true;
                    mLocalPawns.RemoveAt(c);
                    c--;
                }
            }
        }

        /// <summary>
        /// Only circle bodies (mBodyType 0) are tested, since &amp;&amp; stops before Collide for
        /// other types. Every trigger is checked, so when several overlap, the last one in
        /// mTriggerList sets the pawn's trigger type, depth and normal. Pawns touching no trigger
        /// keep whatever these fields already held.
        /// </summary>
        public void CheckTriggers()
        {
            // Check pawns against triggers
            for (int c = 0; c < mLocalPawns.Count; c++)
            {
                if (mLocalPawns[c].Deleted == false && mLocalPawns[c].mCollisionDetection == true)
                {
                    // Record the trigger type
                    string mTriggerType = null;

                    for (int d = 0; d < mTriggerList.Count; d++)
                    {
                        float mDepth;
                        Vector2 mNormal;

                        // Respond to the collision
                        if (mLocalPawns[c].mBodyType == 0 && mTriggerList[d].Collide((Circle)(mLocalPawns[c].mBodyGeometry), out mNormal, out mDepth, out mTriggerType) == true)
                        {
                            // Write the trigger type
                            mLocalPawns[c].mTriggerType = mTriggerType;
                            mLocalPawns[c].mTriggerDepth = mDepth;
                            mLocalPawns[c].mTriggerNormal = mNormal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves overlaps in repeated passes: each pass pushes pawns out of solid geometry and
        /// out of each other, and another pass follows only if some push happened. Each push adds
        /// its normal to the pawn's mAverageCollisionNormal and bumps mCollisionCount, which this
        /// method does not reset, so totals build up across passes.
        /// </summary>
        public void GenerateCollisions()
        {
            // Temporary variables
            Vector2 mNormal;
            float mDepth;

            //----------------------------
            // Generate collision results
            int mStep = 0;
            bool mCollisionTest;

            // mStep++ < 5 tests before incrementing, so the body runs at most six times. A pass
            // that finds nothing breaks with mStep at most 5; mStep reaches 6 only when the sixth
            // pass still found overlap, which the averaging below reads.
            do
            {
                // Clear collision flags
                mCollisionTest = false;

                // Generate pawn collisions
                for (int c = 0; c < mLocalPawns.Count; c++)
                {
                    // Deleted, collision-off, fixed pawns and those skipping geometry collision
                    // are not pushed by level geometry; their pawn-to-pawn checks below still run.
                    if (mLocalPawns[c].Deleted == false && mLocalPawns[c].mCollisionDetection == true && mLocalPawns[c].mFixed == false && mLocalPawns[c].mGeometryCollisionDetection)
                    {
                        // Pawn against level geometry
                        for (int d = 0; d < mGeometryList.Count; d++)
                        {
                            if (mGeometryList[d].Solid)
                            {
                                Pawn mPawn = mLocalPawns[c];
                                int mOverlap = -1;

                                // Respond to the collision
                                if (mPawn.mBodyType == 0)
                                {
                                    mOverlap = mGeometryList[d].Collide(((Circle)(mPawn.mBodyGeometry)), out mNormal, out mDepth);
                                }
                                else
                                {
                                    mOverlap = mGeometryList[d].Collide(((Block)(mPawn.mBodyGeometry)), out mNormal, out mDepth);
                                }

                                // If we have overlap
                                if (mOverlap == 1)
                                {
                                    mCollisionTest = true;
                                    mPawn.mWorldCollisionTest = true;
                                    mPawn.mCollisionTest = true;
                                    mPawn.mAverageCollisionNormal += mNormal;
                                    mPawn.mCollisionCount++;
                                    mGeometryList[d].Respond(mPawn.mBodyGeometry, mNormal * 1.001f, mDepth, mPawn.mStaticFriction, mPawn.mKeneticFriction);
                                }
                            }
                        }
                    }

                    // Pawn against other pawns
                    if (mLocalPawns[c].mPawnCollisionDetection == true)
                    {
                        Pawn mPawn1 = mLocalPawns[c];

                        for (int e = 0; e < mLocalPawns.Count; e++)
                        {
                            Pawn mPawn2 = mLocalPawns[e];

                            if (c != e && mPawn2.mCollisionDetection && mPawn2.mCollisionsEnabled)
                            {
                                int mOverlap = -1;

                                // Respond to the collision
                                if (mPawn1.mBodyType == 0)
                                {
                                    mOverlap = mPawn2.mBodyGeometry.Collide(((Circle)(mPawn1.mBodyGeometry)), out mNormal, out mDepth);
                                }
                                else
                                {
                                    mOverlap = mPawn2.mBodyGeometry.Collide(((Block)(mPawn1.mBodyGeometry)), out mNormal, out mDepth);
                                }

                                // If we have overlap
                                if (mOverlap == 1)
                                {
                                    // A responding second pawn flags both pawns, gives them
                                    // opposite shares of the normal, separates them through
                                    // RespondPawn with depth scaled by 1.001, and sends each a
                                    // GetHit naming the other's class. A non-responding pawn is
                                    // not moved and does not set mCollisionTest, so it never
                                    // forces another pass; only the first pawn gets GetHit, again
                                    // in every pass other pushes cause.
                                    if (mPawn2.mCollisionResponse == true)
                                    {
                                        mCollisionTest = true;
                                        mPawn2.mCollisionTest = true;
                                        mPawn1.mCollisionTest = true;
                                        mPawn2.mAverageCollisionNormal -= mNormal;
                                        mPawn1.mAverageCollisionNormal += mNormal;
                                        mPawn2.mCollisionCount++;
                                        mPawn1.mCollisionCount++;
                                        mPawn2.mPawnCollisionTest = true;
                                        mPawn1.mPawnCollisionTest = true;
                                        mPawn2.mBodyGeometry.RespondPawn(mPawn1.mBodyGeometry, mNormal, mDepth * 1.001f, mPawn1.mStaticFriction, mPawn1.mKeneticFriction);
                                        mPawn1.GetHit(mPawn2, mPawn2.GetType().Name, mNormal, mDepth, mResources, mParticleManager);
                                        mPawn2.GetHit(mPawn1, mPawn1.GetType().Name, mNormal, mDepth, mResources, mParticleManager);
                                    }
                                    else
                                    {
                                        // Get the type
                                        Type mType;

                                        // Record the collision
                                        mType = mPawn2.GetType();
                                        
                                        // Update the pawn hits
                                        mPawn1.GetHit(mPawn2, mType.Name, mNormal, mDepth * 1.001f, mResources, mParticleManager);
                                    }
                                }
                            }
                        }
                    }
                }

                // Detect no collision and exit the loop
                if (mCollisionTest == false)
                    break;

                // Make sure to not go forever
            } while (mStep++ < 5);


            // Generate the average normal
            for (int c = 0; c < mLocalPawns.Count; c++)
            {
                if (mLocalPawns[c].mCollisionTest == true)
                {
                    // mStep 6 means pushes were still happening when passes ran out; then each
                    // colliding pawn's normal is set to (0, 1) instead of the average.
                    if (mStep < 6)
                    {
                        // Opposite pushes that cancel leave the zero vector, which has no
                        // direction to normalize, so it is kept as it is.
                        if (mLocalPawns[c].mCollisionCount > 0 && mLocalPawns[c].mAverageCollisionNormal != Vector2.Zero)
                        {
                            // Dividing by the count keeps the direction Normalize uses: normals
                            // (1,0) and (0,1) sum to (1,1), halve to (0.5,0.5) and normalize to
                            // about (0.707,0.707).
                            mLocalPawns[c].mAverageCollisionNormal = mLocalPawns[c].mAverageCollisionNormal / ((float)(mLocalPawns[c].mCollisionCount));
                            mLocalPawns[c].mAverageCollisionNormal.Normalize();
                        }
                    }
                    else
                    {
                        mLocalPawns[c].mAverageCollisionNormal = new Vector2(0.0f, 1.0f);
                    }
                }
            }
        }

        public virtual void DrawBackground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera) { }
        public virtual void DrawPreProcess(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera) { }
        public virtual void DrawForeground(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera) { }
        /// <summary>
        /// Pawns are drawn in list order, so later pawns in mLocalPawns are drawn after earlier
        /// ones.
        /// </summary>
        protected void DrawPawns(SpriteBatch mSpriteBatch, Vector2 mAdjustPosition, Vector2 mAdjustScale, float mZoomModify, Camera mCamera, ResourceLibrary mGraphicsLibrary)
        {
            for (int c = 0; c < mLocalPawns.Count; c++)
            {
                mLocalPawns[c].Draw(mSpriteBatch, mZoomModify, mCamera, mGraphicsLibrary);
            }
        }
        public void DrawPawnsFront(SpriteBatch mSpriteBatch, Vector2 mAdjustPosition, Vector2 mAdjustScale, float mZoomModify, Camera mCamera, ResourceLibrary mGraphicsLibrary)
        {
            for (int c = 0; c < mLocalPawns.Count; c++)
            {
                mLocalPawns[c].DrawFront(mSpriteBatch, mZoomModify, mCamera, mGraphicsLibrary);
            }
        }
        public void TestDrawPawns(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mGraphicsLibrary)
        {
            for (int c = 0; c < mLocalPawns.Count; c++)
            {
                mLocalPawns[c].TestDraw(mSpriteBatch, mCamera, mGraphicsLibrary);
            }
        }
        public virtual void TestDraw(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera) 
        {
            // Draw the level geometry
            for (int c = 0; c < mGeometryList.Count; c++)
            {
                mGeometryList[c].Draw(mSpriteBatch, mResources, mCamera);
            }

            // Draw the triggers
            for (int c = 0; c < mTriggerList.Count; c++)
            {
                mTriggerList[c].Draw(mSpriteBatch, mResources, mCamera);
            }
        }
    }
}
