/*
 * Defines the lizard player character: a PlayerPawn with a Circle body built from 32 and 1.0, five
 * lizard animations added in the order run, idle, jump, climb and climb idle, and its own die and
 * item sound IDs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;

namespace KittyRun
{
    class LizardPawn : PlayerPawn
    {
        public LizardPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition, mResources)
        {
            mBodyGeometry = new Circle(mPosition, 32.0f, 1.0f);
            AddAnimation("lizard_run");
            AddAnimation("lizard_idle");
            AddAnimation("lizard_jump");
            AddAnimation("lizard_climb");
            AddAnimation("lizard_climb_idle");

            mSoundDieID = mResources.GetSoundEffectID("lizard_die");
            mSoundItemID = mResources.GetSoundEffectID("lizard_item");
        }
    }
}
