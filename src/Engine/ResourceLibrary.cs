using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace KittyRun.Engine
{
    /// <summary>
    /// A class that stores the resources for the game
    /// </summary>
    class ResourceLibrary
    {
        /// <summary>
        /// Each resource kind keeps a name-to-index map beside a list; the index is the item's
        /// position in the list, so the lists must only grow in registration order.
        /// </summary>
        Dictionary<String, int> mTextureIndex;
        /// <summary>
        /// Filled only by LoadResources, in the same order as mTextureLocations, so a texture ID is
        /// valid only after loading.
        /// </summary>
        List<Texture2D> mTextureData;
        List<String> mTextureLocations;
        Dictionary<String, int> mEffectIndex;
        List<Effect> mEffectData;
        List<String> mEffectLocations;


        Dictionary<String, int> mRenderTargetIndex;
        List<RenderTarget2D> mRenderTargetData;
        /// <summary>
        /// Render targets are registered by name before a device exists; this count tells
        /// LoadRenderTargets how many to create.
        /// </summary>
        int mRenderTargetCount;


        Dictionary<String, int> mAnimationIndex;
        List<Animation> mAnimationData;

        /// <summary>
        /// Fonts have no name map; a font's ID is the order in which AddFont was called.
        /// </summary>
        List<String> mFontLocations;
        List<SpriteFont> mFonts;


        Dictionary<String, int> mSoundEffectIndex;
        List<SoundEffect> mSoundEffectData;
        List<String> mSoundEffectLocations;

        ContentManager mContent;
        GraphicsDevice mGraphics;

        int mScreenWidth;
        int mScreenHeight;

        /// <summary>
        /// Written by GameStarted but never read in this class.
        /// </summary>
        bool mEnabled;

        public bool GameStarted
        {
            set { mEnabled = value; }
        }


        /// <summary>
        /// Create a Configured resource library
        /// </summary>
        public ResourceLibrary()
        {

            // The capacities only presize storage; more entries than this still fit.
            mTextureIndex = new Dictionary<string, int>(100);
            mTextureData = new List<Texture2D>(100);
            mTextureLocations = new List<string>(100);

            mEffectIndex = new Dictionary<string, int>(100);
            mEffectData = new List<Effect>(100);
            mEffectLocations = new List<string>(100);

            mRenderTargetIndex = new Dictionary<string, int>(100);
            mRenderTargetData = new List<RenderTarget2D>(100);

            mAnimationIndex = new Dictionary<string, int>(1024);
            mAnimationData = new List<Animation>(1024);

            mFontLocations = new List<string>(10);
            mFonts = new List<SpriteFont>(10);

            mSoundEffectIndex = new Dictionary<string, int>(100);
            mSoundEffectData = new List<SoundEffect>(100);
            mSoundEffectLocations = new List<string>(100);
        }

        /// <summary>
        /// Must be called before LoadResources or LoadRenderTargets, which use the device, content
        /// manager and screen size stored here.
        /// </summary>
        public void Set(GraphicsDevice mGraphics, ContentManager mContent, int mWidth, int mHeight)
        {
            mScreenWidth = mWidth;
            mScreenHeight = mHeight;

            this.mGraphics = mGraphics;
            this.mContent = mContent;

        }


        /// <summary>
        /// Load the font from a location
        /// </summary>
        /// <param name="mLocation">The location of the font</param>
        public void AddFont(String mLocation)
        {
            mFontLocations.Add(mLocation);
        }

        /// <summary>
        /// Get a font from the library
        /// </summary>
        /// <param name="id">The ID of the font</param>
        /// <returns></returns>
        public SpriteFont GetFont(int id)
        {
            return mFonts[id];
        }

        /// <summary>
        /// Add the location for a new sound effect to the Library
        /// </summary>
        /// <param name="mLocation">The location of the sound effect</param>
        /// <param name="mName">The name of the sound effect in the library</param>
        public void AddSoundEffect(String mLocation, String mName)
        {
            // The index is taken before the location is appended, so the first sound gets ID 0.
            // Adding a duplicate name throws and leaves the location list unchanged.
            mSoundEffectIndex.Add(mName, mSoundEffectLocations.Count);
            mSoundEffectLocations.Add(mLocation);
        }

        /// <summary>
        /// Add a location for a new texture 
        /// </summary>
        /// <param name="mLocation">The location of the source file</param>
        /// <param name="mName">The name to the resource as it will be known 
        /// within the game</param>
        public void AddTexture(String mLocation, String mName)
        {
            // Registers only the path; nothing is loaded until LoadResources. A duplicate name
            // throws.
            mTextureIndex.Add(mName, mTextureLocations.Count);
            mTextureLocations.Add(mLocation);
        }

        /// <summary>
        /// Add a location for a new effect
        /// </summary>
        /// <param name="mLocation">The location of the source file</param>
        /// <param name="mName">The name to the resource as it will be known 
        /// within the game</param>
        public void AddEffect(String mLocation, String mName)
        {
            mEffectIndex.Add(mName, mEffectLocations.Count);
            mEffectLocations.Add(mLocation);
        } 

        /// <summary>
        /// Add a new rendertarget to the library
        /// </summary>
        /// <param name="mName">The name to the resource as it will be known 
        /// within the game</param>
        public void AddRenderTarget(String mName)
        {
            // No target is created here; the ID is reserved and the target is made by
            // LoadRenderTargets.
            mRenderTargetIndex.Add(mName, mRenderTargetCount);
            mRenderTargetCount++;
        }

        /// <summary>
        /// Add a new animation resource for the level
        /// </summary>
        /// <param name="mName">The name of the animation as it will be known within the library</param>
        /// <param name="mAnimation">The animation resource</param>
        public void AddAnimation(String mName, Animation mAnimation)
        {
            // Unlike the other kinds, the animation object is stored at once and only its
            // resources are fetched later.
            mAnimationIndex.Add(mName, mAnimationData.Count);
            mAnimationData.Add(mAnimation);
        }

        /// <summary>
        /// Get a texture based on its name as it is known in the library
        /// </summary>
        /// <param name="mName"> The name of the texture</param>
        /// <returns>A Texture2d</returns>
        public Texture2D GetTexture(String mName)
        {
            Int32 mID = -1;
            // An unknown name returns null rather than throwing, so callers must check the result.
            if (mTextureIndex.TryGetValue(mName, out mID))
            {
                return mTextureData[mID];
            }

            return null;
        }

        /// <summary>
        /// Get a texture based on its known ID
        /// </summary>
        /// <param name="mID">The ID of the texture</param>
        /// <returns></returns>
        public Texture2D GetTexture(int mID)
        {
            // No bounds check; an ID of -1 from GetTextureID throws here.
            return mTextureData[mID];
        }

        /// <summary>
        /// Get the ID of a texture ... use this for faster indexing
        /// </summary>
        /// <param name="mName"></param>
        /// <returns></returns>
        public int GetTextureID(String mName)
        {
            Int32 mID = -1;
            if (mTextureIndex.TryGetValue(mName, out mID))
            {
                return mID;
            }
            
            // -1 marks an unknown name; passing it to GetTexture(int) throws.
            return -1;
        }

        /// <summary>
        /// Get an effect based on its name as it is known in the library
        /// </summary>
        /// <param name="mName"> The name of the effect</param>
        /// <returns>A Effect</returns>
        public Effect GetEffect(String mName)
        {
            Int32 mID = -1;
            if (mEffectIndex.TryGetValue(mName, out mID))
            {
                return mEffectData[mID];
            }

            return null;
        }

        /// <summary>
        /// Get a sound effect based on its name as it is known in the library
        /// </summary>
        /// <param name="mName"> The name of the sound effect</param>
        /// <returns>A SoundEffect</returns>
        public SoundEffect GetSoundEffect(String mName)
        {
            Int32 mID = -1;
            if (mSoundEffectIndex.TryGetValue(mName, out mID))
            {
                return mSoundEffectData[mID];
            }

            return null;
        }

        public SoundEffect GetSoundEffect(int mID)
        {
            // No bounds check; an unknown-name ID of -1 throws here.
            return mSoundEffectData[mID];
        }

        public int GetSoundEffectID(String mName)
        {
            Int32 mID = -1;
            if (mSoundEffectIndex.TryGetValue(mName, out mID))
            {
                return mID;
            }

            return -1;
        }

        /// <summary>
        /// Get a rendertarget based on its name as it is known in the library
        /// </summary>
        /// <param name="mName"> The name of the rendertarget</param>
        /// <returns>A Rendertarget2d</returns>
        public RenderTarget2D GetRenderTarget(String mName)
        {
            Int32 mID = -1;
            if (mRenderTargetIndex.TryGetValue(mName, out mID))
            {
                return mRenderTargetData[mID];
            }
            
            return null;
        }

         /// <summary>
        /// Get an animation
        /// </summary>
        /// <param name="mName">The name of the animation as it is known by the library</param>
        /// <returns>An animation</returns>
        public Animation GetAnimation(String mName)
        {
            Int32 mID = -1;
            if (mAnimationIndex.TryGetValue(mName, out mID))
            {
                return mAnimationData[mID];
            }
        
            return null;
        }

        /// <summary>
        /// Get an animation based on the known ID
        /// </summary>
        /// <param name="mID">The ID of the animation</param>
        /// <returns></returns>
        public Animation GetAnimation(int mID)
        {
            return mAnimationData[mID];
        }

        /// <summary>
        /// Get the ID of an animation
        /// </summary>
        /// <param name="mName">The name of the animation</param>
        /// <returns>The ID</returns>
        public int GetAnimationID(String mName)
        {
            Int32 mID = -1;
            if (mAnimationIndex.TryGetValue(mName, out mID))
            {
                return mID;
            }
        
            return -1;
        }

        /// <summary>
        /// Create all the rendertargets
        /// </summary>
        public void LoadRenderTargets()
        {
            mRenderTargetData.Clear();
            // Every target is sized to the full screen with a single mip level and color format.
            // Calling this again after a device reset rebuilds them at the same indices.
            for (int i = 0; i < mRenderTargetCount; i++)
            {
                RenderTarget2D target = new RenderTarget2D(mGraphics,
                                        mScreenWidth, mScreenHeight, false,
                                        SurfaceFormat.Color, DepthFormat.None);

                mRenderTargetData.Add(target);
            }

        }

        /// <summary>
        /// Go through and load all the configured resources
        /// </summary>
        public void LoadResources()
        {
            // Clearing first lets this run again without duplicating entries, keeping IDs equal to
            // registration order.
            mTextureData.Clear();
            mEffectData.Clear();
            mSoundEffectData.Clear();
            mFonts.Clear();

            for (int i = 0; i < mTextureLocations.Count; i++)
            {
                String pLocation = mTextureLocations[i];
                mTextureData.Add(mContent.Load<Texture2D>(pLocation));
            }

            for (int i = 0; i < mEffectLocations.Count; i++)
            {
                String pLocation = mEffectLocations[i];
                mEffectData.Add(mContent.Load<Effect>(pLocation));
            }

            for (int i = 0; i < mSoundEffectLocations.Count; i++)
            {
                String pLocation = mSoundEffectLocations[i];
                mSoundEffectData.Add(mContent.Load<SoundEffect>(pLocation));
            }

            for (int i = 0; i < mFontLocations.Count; i++)
            {
                mFonts.Add(mContent.Load<SpriteFont>(mFontLocations[i]));
            }

            // Animations run last so they can look up the textures and other resources loaded
            // above.
            for (int i = 0; i < mAnimationData.Count; i++)
            {
                mAnimationData[i].GetResources(this);
            }
        }

    }
}
