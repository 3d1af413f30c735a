using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using KittyRun.Engine;

namespace KittyRun.Engine.LevelGeometry
{
    /// <summary>
    /// A circle used for collision; its effective radius is the stored radius times the scale.
    /// </summary>
    class Circle : Geometry
    {
        /// <summary>
        /// The radius of the circle
        /// </summary>
        private Single mRadius;
        public Single Radius
        {
            get { return mRadius * mScale; }
        }
        

        /// <summary>
        /// Create a new level circle
        /// </summary>
        /// <param name="mPosition">The position of the circle</param>
        /// <param name="mRadius">The radius of the circle</param>
        public Circle(Vector2 mPosition, Single mRadius, Single mScale)
            : base(mPosition, mScale)
        {
            this.mPosition = mPosition;
            this.mRadius = mRadius;
        }

        /// <summary>
        /// Collide with another circle
        /// </summary>
        /// <param name="mCollider">The circle who asks if a collision 
        /// should take place </param>
        /// <returns>If the two circles collide, and if so, in which way</returns>
        public override Int32 Collide(Circle mCollider, out Vector2 mCollisionNormal, out Single mCollisionDepth)
        {
            mCollisionNormal = new Vector2();
            mCollisionDepth = 0f;

            // get the distance between the centers
            Vector2 mV = mCollider.mPosition - this.mPosition;

            // dist
            Single mDist = mV.Length();

            // mV normalized
            mV.Normalize();

            Single mR2 = mCollider.Radius;
            Single mR1 = this.Radius;

            // Overlap when the center distance is below the radius sum, e.g. radii 15 and 32 at
            // distance 40 give depth 7.
            if (mDist < mR2 + mR1)
            {
                // oh, the circles collide
                mCollisionDepth = (mR2 + mR1) - mDist;
                // The normal points from the other circle toward this one.
                mCollisionNormal = -mV;
                // Returns 0 for a touching overlap under 0.0005, 1 for a real hit and -1 for none.
                if (Math.Abs(mCollisionDepth) < 0.0005f)
                    return 0;
                else
                    return 1;
            }
            else
            {
                // no collisions
                return -1;
            }
        }

        /// <summary>
        /// Draw the geometry
        /// </summary>
        /// <param name="mSpriteBatch">The sprite batch</param>
        /// <param name="mResources">The resource library</param>
        /// <param name="mCamera">The camera object</param>
        public override void Draw(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            Texture2D mCircleTexture = mResources.GetTexture("testcircle");
            // Scales the texture so its width equals the scaled diameter, e.g. a 64 px texture
            // with radius 32 at scale 1 gives 1.0.
            Vector2 mScaleFactor = new Vector2(1.0f / mCircleTexture.Width * mRadius * 2f * mScale);

            mCamera.DrawSprite(mSpriteBatch,
                            mCircleTexture,
                            mPosition,
                            new Color(255, 0, 0, 128),
                            0,
                            new Vector2(mCircleTexture.Width / 2, mCircleTexture.Height / 2),
                            mScaleFactor,
                            SpriteEffects.None,
                            1f
                        );
        }
    }
}
