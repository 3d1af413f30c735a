/*
 * Represents a line segment by its endpoints, its length, its unit direction, and a unit normal
 * rotated from that direction. Dot returns a point's signed distance from the infinite line
 * through the segment. PointAlongPlane tests whether the point's projection onto the direction
 * falls within the segment. For example, from (0,0) to (10,0) the normal is (0,1) and d is 0, so
 * Dot((3,5)) is 5, and the projection 3 lies within 0..10.
 */
using System;
using Microsoft.Xna.Framework;

namespace KittyRun.Engine.LevelGeometry 
{
    public class Plane
    {

        public Vector2 mStart;
        public Vector2 mEnd;

        public Vector2 mNormal;
        public Vector2 mDirection;

        public float mLength = 0.0f;

        public float d;

        public Plane(Vector2 mStart, Vector2 mEnd) 
        {
            this.mStart = mStart;
            this.mEnd = mEnd;

            mDirection = mEnd - mStart;
            mLength = mDirection.Length();
            mDirection.Normalize();

            mNormal = new Vector2(-mDirection.Y, mDirection.X);

            d = Vector2.Dot(mNormal, mStart);
        }

       
        public float Dot(Vector2 mPoint)
        {
            return Vector2.Dot(mNormal, mPoint) - d;
        }

        public bool PointAlongPlane(Vector2 mPoint)
        {
            float mCheck = Vector2.Dot((mPoint - mStart), mDirection);
            if (mCheck >= 0.0f && mCheck <= mLength)
                return true;
            return false;
        }
    }
}
