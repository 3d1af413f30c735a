/*
 * Abstract base for menu screens, with a parameterless constructor and virtual Initalize,
 * GetResources, Update and Draw hooks that do nothing. Derived screens override these hooks and
 * call the base versions. Sign-in state is kept in static fields, so every screen sees the same
 * gamer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace KittyRun.Engine
{
    abstract class MenuScreen
    {
        /// <summary>
        /// Shared by all screens. Derived Draw methods read mGamerProfile whenever this is
        /// non-null, so set both together.
        /// </summary>
        public static SignedInGamer gamer = null;
        protected static Texture2D mGamerPicture;
        protected static GamerProfile mGamerProfile;

        protected enum Buttons : int
        {
            Up,
            Down,
            Left,
            Right,
            Jump,
            Shoot,
            Start,
            Back,
            Attack,
            RightTrigger
        }

        public MenuScreen() { }

        public virtual void Initalize(Dictionary<String, int> mSettings) { }

        public virtual void Update(List<ControlManager> mControllers, Dictionary<String, int> mSettings, ResourceLibrary mResources, out String mNewScreen)
        {
            mNewScreen = "";
        }

        public virtual void GetResources(ResourceLibrary mResources) { }
        public virtual void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources) { }
    }
}
