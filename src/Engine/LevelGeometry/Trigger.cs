using KittyRun.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun.Engine.LevelGeometry
{
	/// <summary>
	/// Base for everything in a level that can be triggered.
	/// </summary>
	abstract class Trigger
	{
		#region Variables
		
		/// <summary>
		/// Defines how we are going to be used...
		/// </summary>
		protected string mType;
		#endregion

		#region Functions

		/// <summary>
		/// Constructor
		/// </summary>
		public Trigger(string mType)
		{
			this.mType = mType;
		}

		/// <summary>
		/// Check for collisions, the base never collides.
		/// </summary>
		/// <param name="mCollider">The circle to check.</param>
		/// <param name="mCollisionNormal">The normal of the collision.</param>
		/// <param name="mCollisionDepth">How deep the collision is.</param>
		/// <param name="mReturnType">The type of this trigger.</param>
		/// <returns>True on a hit.</returns>
		public virtual bool Collide(Circle mCollider, out Vector2 mCollisionNormal, out float mCollisionDepth, out string mReturnType)
		{
			mCollisionDepth = 0;
			mCollisionNormal = new Vector2();
			// The type is always returned, even when there is no hit, so callers must check the
			// bool before using it.
			mReturnType = (string)mType;

			return false;
		}

		/// <summary>
		/// Draw from the inside to the outside...
		/// </summary>
		/// <param name="mSpriteBatch"></param>
		public virtual void Draw(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
		{
		}
		#endregion
	}
}
