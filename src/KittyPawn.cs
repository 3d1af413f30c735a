/*
 * Sets up the kitty pet on top of the shared PlayerPawn setup: a circle body, five animations
 * registered in the run, idle, jump, climb, climb-idle order that PlayerPawn's animation indexes 0
 * to 4 expect, and its own death and item sounds.
 */
using Microsoft.Xna.Framework;
using KittyRun.Engine;
using KittyRun.Engine.LevelGeometry;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun
{
    class KittyPawn : PlayerPawn
    {
       
        public KittyPawn(Vector2 mPosition, ResourceLibrary mResources)
            : base(mPosition, mResources)
        {
            mBodyGeometry = new Circle(mPosition, 32, 1);

            AddAnimation("kitty_run");
            AddAnimation("kitty_idle");
            AddAnimation("kitty_jump");
            AddAnimation("kitty_climb");
            AddAnimation("kitty_climb_idle");

            mSoundDieID = mResources.GetSoundEffectID("cat_die");
            mSoundItemID = mResources.GetSoundEffectID("cat_item");

        }
    }
}
