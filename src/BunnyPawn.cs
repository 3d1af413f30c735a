/*
 * Sets up the bunny pet on top of the shared PlayerPawn setup: a circle body, its five animations
 * registered in the run, idle, jump, climb, climb-idle order that PlayerPawn's animation indexes 0
 * to 4 expect, and its own death and item sounds.
 */
using Microsoft.Xna.Framework;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun
{
    class BunnyPawn : PlayerPawn
    {
       
        public BunnyPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition, mResources)
        {
            mBodyGeometry = new Circle(mPosition, 32, 1);

            AddAnimation("bunny_run");
            AddAnimation("bunny_idle");
            AddAnimation("bunny_jump");
            AddAnimation("bunny_climb");
            AddAnimation("bunny_climb_idle");

            mSoundDieID = mResources.GetSoundEffectID("rabbit_die");
            mSoundItemID = mResources.GetSoundEffectID("rabbit_item");

        }
    }
}
