using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace KittyRun.Engine.LevelGeometry
{
	/// <summary>
	/// A box shaped trigger.
	/// </summary>
	class Area : Trigger
	{
		#region Variables

		/// <summary>
		/// The size of the area...
		/// </summary>
		Vector2 mSize;

		/// <summary>
		/// Where is the area..?
		/// </summary>
		Vector2 mPosition;

		/// <summary>
		/// The four edges of the area, running clock-wise.
		/// </summary>
		Plane[] mPlanes;
		#endregion

		#region Properties

		/// <summary>
		/// Get the area's middle position
		/// </summary>
		public Vector2 Position
		{
			get { return mPosition; }
		}
		#endregion

		#region Functions

		/// <summary>
		/// Define your trigger
		/// </summary>
		/// <param name="mPosition"></param>
		/// <param name="mSize"></param>
		/// <param name="mType"></param>
		public Area(Vector2 mPosition, Vector2 mSize, string mType) : base(mType)
		{
			this.mPosition = mPosition;
			this.mSize = mSize;

			// Compute the corners
			mPlanes = new Plane[4];
			// These are half sizes. For example, a size of (4,2) at (0,0) gives corners at (-2,-1)
			// and (2,1).
			Vector2 mExtends = mSize / 2.0f;
			Vector2 mTopLeft = mPosition + new Vector2(-mExtends.X, -mExtends.Y);
			Vector2 mTopRight = mPosition + new Vector2(mExtends.X, -mExtends.Y);
			Vector2 mBottomRight = mPosition + new Vector2(mExtends.X, mExtends.Y);
			Vector2 mBottomLeft = mPosition + new Vector2(-mExtends.X, mExtends.Y);

			// Build the edges clock-wise
			mPlanes[0] = new Plane(mTopLeft, mTopRight);
			mPlanes[1] = new Plane(mTopRight, mBottomRight);
			mPlanes[2] = new Plane(mBottomRight, mBottomLeft);
			mPlanes[3] = new Plane(mBottomLeft, mTopLeft);
		}

		/// <summary>
		/// Check for collisions..
		/// </summary>
		public override bool Collide(Circle mCollider, out Vector2 mCollisionNormal, out float mCollisionDepth, out string mReturnType)
		{
			mCollisionDepth = 0;
			mCollisionNormal = new Vector2();
			mReturnType = (string)mType;

			// 1. Find the edge closest to the circle.
			// 2. If the circle reaches that edge and the point lies along it,
			//    that edge's normal is the collision normal.
			// 3. Otherwise check the corners.

			// Check all 4 lines for an intersection
			bool mHit = false;
			Vector2 mPoint = new Vector2();
			float mDistanceFromPoint = Single.MaxValue;
			int mFinalPlane = -1;
			for (int i = 0; i < 4; i++)
			{
				// Compute the distance from the line to the circle's center
				float distance_from_plane = mPlanes[i].Dot(mCollider.Position) + mCollider.Radius;

				// Get the two points...
				Vector2 p0 = mCollider.Position - (distance_from_plane * mPlanes[i].mNormal);
				// p1 is the circle centre projected onto the edge line. It is used both for the
				// range check and for PointAlongPlane.
				Vector2 p1 = mCollider.Position - ((distance_from_plane - mCollider.Radius) * mPlanes[i].mNormal);

				// Compute distance...
				float compute_length = (p0 - mCollider.Position).LengthSquared();

				// Check for a better point...
				if (compute_length < mDistanceFromPoint && distance_from_plane > 0.0f)
				{
					// We are going to pass back information, so
					// toggle the hit bool
					mHit = true;

					// Save the point
					mPoint = p1;

					// Save the point in our temp variable
					mDistanceFromPoint = compute_length;

					// Save this last plane
					mFinalPlane = i;
				}
			}

			// Do we have a hit? If so pass out the information...
			if (mHit == true)
			{
				// Compute the distance from the point to the original plane
				float mPointDistance = (mPoint - mCollider.Position).LengthSquared();

				// Check to make sure it is within bounds..
				if (mPointDistance < mCollider.Radius * mCollider.Radius)
				{
					// Check to make sure this point is within the planes boundires..
					if (mPlanes[mFinalPlane].PointAlongPlane(mPoint) == true)
					{
						// Set the data to return
						mCollisionNormal = mPlanes[mFinalPlane].mNormal;
						// The stored value is a squared length, so the square root gives the depth
						// in world units.
						mCollisionDepth = (float)Math.Sqrt(mDistanceFromPoint);

						// Return the hit..
						return true;
					}
				}
			}
			
			// Check all 4 corners..
			for (int i = 0; i < 4; i++)
			{
				// Get corner
				Vector2 mCorner = mPlanes[i].mStart;

				// Compute the distance between corner and the circle
				Vector2 mComputeDistance = (mCorner - mCollider.Position);
				// The length is taken before Normalize, because Normalize changes the vector in
				// place. For a corner exactly at the centre, the distance is 0.
				float mDistance = mComputeDistance.Length();

				// Make a normal out of it
				mComputeDistance.Normalize();

				// Does this new distance make us "hit" the corner?
				if (mDistance < mCollider.Radius)
				{
					// Set collision normal
					mCollisionDepth = mCollider.Radius - mDistance;
					// The corner normal points from the circle centre toward the corner.
					mCollisionNormal = mComputeDistance;

					// Return that we hit..
					return true;
				}
			}

			// No hit..
			return false;
		}

		/// <summary>
		/// Draw the area as a see-through block.
		/// </summary>
		public override void Draw(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
		{			
			// Get the creation texture..
			Texture2D texture = mResources.GetTexture("testblock");

			// Calculate the scale factor
			Vector2 mWorldScale = new Vector2((1.0f / texture.Width) * mSize.X, (1.0f / texture.Height) * mSize.Y);

			// Draw the sprite...
			mCamera.DrawSprite(mSpriteBatch,
				texture,
				mPosition,
				new Color(128, 128, 255, 128),
				0.0f,
				new Vector2(texture.Width / 2, texture.Height / 2), 
				mWorldScale, SpriteEffects.None, 1.0f);
		}
		#endregion
	}
}
