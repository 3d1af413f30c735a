/*
 * Adds player control to the Pawn base: a pawn of this kind holds a ControlManager assigned after
 * construction through SetControlManager, a button-state array and a Buttons enumeration naming
 * ten inputs, while its resource, logic and draw overrides pass straight through to Pawn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    abstract class ControllablePawn : Pawn
    {
        //Controls
        protected ControlManager mControlManager;
        protected bool[] mButtonsState;

        //Settings Enumerated
        protected enum Buttons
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
        };

        public ControllablePawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition)
        {
        }

        /// <summary>
        /// Stores the given manager reference; until this is called mControlManager stays null.
        /// </summary>
        public void SetControlManager(ControlManager mControls)
        {
            mControlManager = mControls;
        }

        public override void GetResources(ResourceLibrary mResources)
        {
            base.GetResources(mResources);
        }

        public override void UpdateLogic(GameTime mGameTime, Level mLevel, ParticleManager mParticleManager, ResourceLibrary mResources, List<Pawn> mLocalPawns)
        {
            base.UpdateLogic(mGameTime, mLevel, mParticleManager, mResources, mLocalPawns);
        }
        public override void Draw(SpriteBatch mSpriteBatch, float mZoomModify, Camera mCamera, ResourceLibrary mResources)
        {
            base.Draw(mSpriteBatch, mZoomModify, mCamera, mResources);
        }
    }
}
