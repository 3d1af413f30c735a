/*
 * Adds three shared menu sounds to the base screen. GetResources looks up their IDs by name, and
 * derived screens play them by ID from Update. The other overrides only forward to the base.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun.Engine
{
    abstract class PetsMenuScreen : MenuScreen
    {
        /// <summary>
        /// These are IDs into ResourceLibrary and are valid only after GetResources has run.
        /// Derived Update methods play them through GetSoundEffect.
        /// </summary>
        protected int mSoundClick;
        protected int mSoundBack;
        protected int mSoundSelect;

        public PetsMenuScreen() : base() { }

        public override void Initalize(Dictionary<String, int> mSettings)
        {
            base.Initalize(mSettings);
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            mSoundClick = mResources.GetSoundEffectID("ui_click");
            mSoundBack = mResources.GetSoundEffectID("ui_snap");
            mSoundSelect = mResources.GetSoundEffectID("ui_select");

            base.GetResources(mResources);
        }

        public override void Update(List<ControlManager> mControllers, Dictionary<String, int> mSettings, ResourceLibrary mResources, out String mNewScreen)
        {
            base.Update(mControllers, mSettings, mResources, out mNewScreen);
        }

        public override void Draw(SpriteBatch mSpriteBatch, Camera mCamera, ResourceLibrary mResources)
        {
            base.Draw(mSpriteBatch, mCamera, mResources);
        }
    }
}
