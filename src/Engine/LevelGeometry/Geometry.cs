/*
 * Base class for level geometry. It holds the position, previous position, scale, solidity and
 * mass, plus the shared collision response. Collide reports no contact (-1) by default, and the
 * Block overload reverses the call so the Block runs the circle test, then negates the normal.
 * After a hit, Respond pushes the other geometry out and applies friction to its sliding motion,
 * while RespondPawn splits the push between both.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun.Engine.LevelGeometry
{
    internal abstract class Geometry
    {
        #region Variables
        protected Vector2 mPosition;
        /// <summary>
        /// Previous position; GetVelocity and Respond infer motion from the difference to
        /// mPosition.
        /// </summary>
        protected Vector2 mLastPosition;
        protected bool mSolid = true;
        protected float mScale = 1;
        protected float mMass = 1;
        #endregion
        #region Accessors
        public Vector2 Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                mPosition = value;
            }
        }
        public Vector2 LastPosition
        {
            get
            {
                return mLastPosition;
            }
            set
            {
                mLastPosition = value;
            }
        }
        public float Scale
        {
            get
            {
                return mScale;
            }
            set
            {
                mScale = value;
            }
        }
        public bool Solid
        {
            get
            {
                return mSolid;
            }
            set
            {
                mSolid = value;
            }
        }
        public float Mass
        {
            get
            {
                return mMass;
            }
            set
            {
                mMass = value;
            }
        }
        #endregion
        public Geometry(Vector2 mPosition, float mScale)
        {
            this.mPosition = mPosition;
            // Starting LastPosition equal to mPosition gives zero velocity on the first step.
            this.mLastPosition = mPosition;
            this.mScale = mScale;
        }

        /// <summary>
        /// Moves without creating motion: both positions are set, so GetVelocity returns zero
        /// afterwards.
        /// </summary>
        public void SetPosition(Vector2 mPosition)
        {
            this.mPosition = mPosition;
            mLastPosition = mPosition;
        }

        public Vector2 GetVelocity()
        {
            // Last minus current, so the vector points opposite the latest move; Respond uses the
            // same sign for the collider's motion.
            return (mLastPosition - mPosition);
        }

        /// <summary>
        /// Block's override returns 1 for contact, 0 for contact shallower than 0.0005 and -1 for
        /// none; this default always reports none.
        /// </summary>
        public virtual int Collide(Circle mCollider, out Vector2 mCollisionNormal, out float mCollisionDepth)
        {
            mCollisionNormal = new Vector2();
            mCollisionDepth = 0;
            return -1;
        }
        public virtual int Collide(Block mCollider, out Vector2 mCollisionNormal, out float mCollisionDepth)
        {
            mCollisionNormal = new Vector2();
            mCollisionDepth = 0;
            // Precondition: this must be a Circle, or the cast throws InvalidCastException.
            int mi = mCollider.Collide((Circle)this, out mCollisionNormal, out mCollisionDepth);//reverse the call and responses
            mCollisionNormal = -mCollisionNormal;// compenstating since we called the circle first.
            return mi;
        }

        public void Respond(Geometry mColliderGeometry, Vector2 mCollisionNormal, float mCollisionDepth, 
            float mStaticFriction, float mKeneticFriction)
        {
            // The collider is pushed back along the normal by the depth before its motion is
            // measured.
            mColliderGeometry.Position -= mCollisionNormal * mCollisionDepth;
            // p is the collider's last-minus-current motion relative to this geometry's; removing
            // its normal part leaves the sliding part.
            Vector2 p = mColliderGeometry.LastPosition - mColliderGeometry.Position - GetVelocity();
            
            float pdot = Vector2.Dot(mCollisionNormal, p);
            Vector2 parallel = p - mCollisionNormal * pdot;
            // Slip within mStaticFriction is added back in full, which for a still geometry
            // cancels the slide so the collider sticks. Larger slip is scaled by mKeneticFriction
            // first, so a slip of 0.2 with kinetic 0.5 adds back 0.1.
            if (parallel.LengthSquared() > mStaticFriction*mStaticFriction)
            {
                parallel *= mKeneticFriction;
            }

            mColliderGeometry.Position += parallel;
        }

        public void RespondPawn(Geometry mColliderGeometry, Vector2 mCollisionNormal, float mCollisionDepth, float mStaticFriction, float mKeneticFriction)
        {
            // Each side moves 0.5001 of the depth in opposite directions, 1.0002 times the depth
            // in all, so the pair ends just apart instead of exactly touching.
            mColliderGeometry.Position -= mCollisionNormal * (mCollisionDepth * 0.5001f);
            mPosition += mCollisionNormal * (mCollisionDepth * 0.5001f);
        }

        public virtual void Draw(SpriteBatch mSpriteBatch, ResourceLibrary mResources, Camera mCamera)
        {

        }
    }
}
