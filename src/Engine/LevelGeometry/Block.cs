/*
 * Models a rectangle of level geometry as four edge Planes built around its centre, and tests
 * circles against it. The constructor and SetPosition both rebuild the corners from mPosition,
 * mSize and mScale, so the edges follow the current centre. Collide first looks for the nearest
 * edge the circle overlaps, then for a plane start point inside the circle. It returns 1 for a
 * hit, 0 for a hit shallower than 0.0005 and -1 for none. Draw stretches a texture over the same
 * centred rectangle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun.Engine.LevelGeometry
{
    internal class Block : Geometry
    {
        #region Variables
        private Vector2 mSize;
        private Plane[] mPlanes;
        #endregion

        public Block(Vector2 mPosition, Vector2 mSize, float mScale) : base(mPosition, mScale)
        {
            this.mPosition = mPosition;
            this.mSize = mSize;
            this.mPlanes = new Plane[4];
            // Half extent in world units: size 40x20 at scale 2 gives h = (40, 20), so the corners
            // sit 40 left and right of the centre and 20 above and below it.
            Vector2 h = mSize / 2 * mScale;

            Vector2[] points = new Vector2[4];
            points[0] = mPosition + new Vector2(-h.X, -h.Y);
            points[1] = mPosition + new Vector2(h.X, -h.Y);
            points[2] = mPosition + new Vector2(h.X, h.Y);
            points[3] = mPosition + new Vector2(-h.X, h.Y);

            // Each plane joins two consecutive corners, and the last closes the loop back at
            // points[0]; Collide walks all four.
            mPlanes[0] = new Plane(points[0], points[1]);
            mPlanes[1] = new Plane(points[1], points[2]);
            mPlanes[2] = new Plane(points[2], points[3]);
            mPlanes[3] = new Plane(points[3], points[0]);
        }

        /// <summary>
        /// This hides Geometry.SetPosition rather than overriding it, so a call through a Geometry
        /// reference runs the base method, which does not rebuild the planes. Here the old centre
        /// is kept in mLastPosition, so GetVelocity reports the move.
        /// </summary>
        public void SetPosition(Vector2 p)
        {
            mLastPosition = mPosition;
            mPosition = p;

            Vector2 h = mSize / 2 * mScale;

            Vector2[] points = new Vector2[4];
            points[0] = mPosition + new Vector2(-h.X, -h.Y);
            points[1] = mPosition + new Vector2(h.X, -h.Y);
            points[2] = mPosition + new Vector2(h.X, h.Y);
            points[3] = mPosition + new Vector2(-h.X, h.Y);

            mPlanes[0] = new Plane(points[0], points[1]);
            mPlanes[1] = new Plane(points[1], points[2]);
            mPlanes[2] = new Plane(points[2], points[3]);
            mPlanes[3] = new Plane(points[3], points[0]);
        }

        public override int Collide(Circle mCollider, out Vector2 mCollisionNormal, out float mCollisionDepth)
        {
            mCollisionDepth = 0;
            mCollisionNormal = new Vector2();

            bool planeColliding = false;
            Vector2 colliding = new Vector2();
            float collidingDist = float.MaxValue; //Distance to the point that is colliding with the plane.
            int collidingIndex = -1;

            //go through planes to see if the circle overlaps it
            for (int i = 0; i < 4; i++)
            {
                // pointDist is the plane's Dot of the circle centre plus the radius; only planes
                // where it is positive are candidates.
                float pointDist = mPlanes[i].Dot(mCollider.Position) + mCollider.Radius;
                Vector2 closePoint = mCollider.Position - (pointDist) * mPlanes[i].mNormal;
                Vector2 farPoint = mCollider.Position - (pointDist - mCollider.Radius) * mPlanes[i].mNormal;

                // With a unit normal this is pointDist squared: a Dot of -0.3 and a radius of 1
                // give pointDist 0.7 and 0.49. The candidate with the smallest value is kept.
                float closePointDist = (closePoint - mCollider.Position).LengthSquared();
                if (closePointDist < collidingDist && pointDist > 0)
                {
                    planeColliding = true;
                    colliding = farPoint;
                    collidingDist = closePointDist;
                    collidingIndex = i;
                }
            }
            if (planeColliding)
            {
                // The kept point must lie strictly within the radius of the centre and pass the
                // plane's PointAlongPlane test, or the code falls through to the corner checks.
                float l = (colliding - mCollider.Position).LengthSquared();
                if (l < mCollider.Radius * mCollider.Radius)
                {
                    if (mPlanes[collidingIndex].PointAlongPlane(colliding))
                    {
                        //There is definetly a collision.
                        mCollisionNormal = mPlanes[collidingIndex].mNormal;
                        // Depth is the square root of the stored squared distance, 0.7 in the
                        // example above.
                        mCollisionDepth = (float)Math.Sqrt(collidingDist);
   
                        // Shallow contacts return 0 with the normal and depth already filled, so a
                        // caller can tell resting contact from a real hit.
                        if (Math.Abs(mCollisionDepth) < 0.0005f)
                        {
                            return 0;
                        }

                        return 1;
                    }
                }
            }

            //If there is no edge collision, then check vertex collision
            for (int i = 0; i < 4; i++)
            {
                // Corners are tried in plane order, and the first one inside the circle is used,
                // not the deepest.
                Vector2 point = mPlanes[i].mStart;
                // The normal points from the circle centre to the corner; a corner 0.6 from the
                // centre of a radius-1 circle gives depth 0.4.
                Vector2 normal = point - mCollider.Position;
                float l = normal.Length();
                normal.Normalize();
                if (l < mCollider.Radius)
                {
                    mCollisionDepth = mCollider.Radius - l;
                    mCollisionNormal = normal;
                    
                    if (Math.Abs(mCollisionDepth) < 0.0005f)
                    {
                        return 0;
                    }

                    return 1;
                }
            }
            // On -1 the normal stays zero and the depth 0.
            return -1;
        }

        public override void Draw(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {
            Texture2D tex = mResources.GetTexture("testblock");
            // Dividing mSize by the texture's pixel size gives a scale factor, so a 64x64 texture
            // over a 128x32 block scales by (2, 0.5) times mScale.
            Vector2 size = new Vector2((1.0f / tex.Width) * mSize.X, (1.0f / tex.Height) * mSize.Y) * mScale;
            // The origin at the texture centre lays the sprite on the same centred rectangle the
            // planes use, tinted red at about half alpha.
            mCamera.DrawSprite(mSpriteBatch, tex, mPosition, new Color(255,0,0,128), 0.0f, new Vector2(tex.Width / 2, tex.Height / 2), size, SpriteEffects.None, 1f);
        }
    }
}
