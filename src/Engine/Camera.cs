/*
 * Turns world positions into screen pixels for a 2D view that follows one or more pawns. Update
 * averages the targets' positions, eases the camera toward that centroid, keeps it inside the
 * level boundary widened by the borders, and eases a zoom factor chosen from how far the targets
 * spread out. DrawSprite maps world positions through the current position and zoom, while DrawUI,
 * DrawFont and DrawDigits ignore both and take locations as fractions of the display. A larger
 * mZoom shows more of the world, since every scale divides by it. SetTarget must be called before
 * Update, which averages over the target list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KittyRun.Engine
{
    class Camera
    {
        //Game camera
        List<Pawn> mTargets;

        //Mainly used for camera
        //Default Screen size
        Vector2 mVirtualScreenSize = new Vector2(1024.0f, 768.0f);


        /// <summary>
        /// World point drawn at the centre of the screen; Update eases it toward the targets and
        /// clamps it.
        /// </summary>
        Vector2 mPosition;
        /// <summary>
        /// Real display size in pixels, which the virtual screen size is stretched to fit.
        /// </summary>
        Vector2 mDisplaySize;


        float mAspectRatio = 0.0f;
        /// <summary>
        /// Fraction of the gap to the centroid closed on each Update.
        /// </summary>
        float mScrollSpeed = 0.05f;


        float mZoom = 1.0f;
        float mZoomTarget = 1.0f;

        //This is for the string to digits conversion
        ASCIIEncoding mEncoding = new ASCIIEncoding();

        /// <summary>
        /// Caps the zoom target before the single-player multiplier, so mZoom itself can settle
        /// above this value.
        /// </summary>
        float mMaxZoom = 2.4f;
        public float MaxZoom { set { mMaxZoom = value; } }

        //Camera boundaries
        float mBoundaryBorderTop;
        float mBoundaryBorderBottom;
        float mBoundaryBorderLeft;
        float mBoundaryBorderRight;

        public Camera(Vector2 mDisplaySize,
                      float mAspectRatio)
        {
            this.mTargets = new List<Pawn>();

            this.mAspectRatio = mAspectRatio;
            // The aspect ratio is height over width, so 0.75 gives a virtual screen of 1024 by
            // 768.
            this.mVirtualScreenSize.Y = this.mVirtualScreenSize.X * mAspectRatio;

            this.mPosition = Vector2.Zero;
            this.mDisplaySize = mDisplaySize;
        }

        /// <summary>
        /// Each border lets the view go that far past the matching edge of the boundary passed to
        /// Update.
        /// </summary>
        public void SetBorders(float top, float bottom, float left, float right)
        {
            this.mBoundaryBorderTop = top;
            this.mBoundaryBorderBottom = bottom;
            this.mBoundaryBorderLeft = left;
            this.mBoundaryBorderRight = right;
        }

        /// <summary>
        /// Clears targets and zoom but keeps mPosition and the borders; a later SetTarget snaps the
        /// position again.
        /// </summary>
        public void Reset()
        {
            this.mZoom = 1.0f;
            this.mZoomTarget = 1.0f;
            this.mTargets.Clear();
        }

        /// <summary>
        /// Each call adds to the list, so the same pawn added twice weighs double in the centroid;
        /// the position jumps to the new target instead of easing from where it was.
        /// </summary>
        public void SetTarget(Pawn mTarget)
        {
            this.mTargets.Add(mTarget);
            this.mPosition = mTarget.Position;
        }

        /// <summary>
        /// mBoundary is the far corner of the world, whose near corner is the origin.
        /// </summary>
        public void Update(GameTime mGameTime, Vector2 mBoundary)
        {
            Vector2 mCentroid = new Vector2();
            Vector2 mCentroidVelocity = new Vector2();

            //Find the centroid position and velociy
            for (int i = 0; i < this.mTargets.Count; i++)
            {
                mCentroid += mTargets[i].Position;
                mCentroidVelocity += mTargets[i].GetVelocity();
            }
            // Plain averages over the list, so at least one target must be set before Update runs.
            mCentroid = mCentroid / (float)this.mTargets.Count;

            mCentroidVelocity = mCentroidVelocity / (float)this.mTargets.Count;

            //Find the farthest distance away from the center.
            //We'll use this number to determine the zoom level

            float mFarthest = float.MinValue;
            for (int i = 0; i < this.mTargets.Count; i++)
            {
                // Offset of this target from the centroid, used to measure how far apart the
                // targets are.
                Vector2 mDifference = mTargets[i].Position - mCentroid;


                //Determine a zoom factor
                Vector2 temp = mDifference / (this.mAspectRatio / 2.65f);

                //Use non uniformed scaling, so it covers the height and width. Horizontal first
                Vector2 temp2 = mDifference;
                // Unit direction of the offset; its vertical part below sets how much the vertical
                // scaling applies.
                temp2.Normalize();


                //Determine how vertical the vector between them are.
                float verticalness = (float)Math.Abs(Vector2.Dot(temp2, new Vector2(0f, 1f)));

                // Done after temp was taken, so only the horizontal end of the blend gets the 1.85
                // weighting.
                mDifference.X *= 1.85f;

                // At verticalness 0 the X-weighted offset is used, at 1 the offset divided by
                // aspect over 2.65; at aspect 0.75, (100, 0) measures 185 and (0, 100) about 353.
                temp2.X = MathHelper.Lerp(mDifference.X, temp.X, verticalness);
                temp2.Y = MathHelper.Lerp(mDifference.Y, temp.Y, verticalness);

                float mTargetDistance = temp2.Length();

                // Later targets are compared against the padded value, so with distances 100 then
                // 130 the first gives 160 and the second, below that, changes nothing.
                if (mTargetDistance > mFarthest)
                {
                    float offset = 60.0f;

                    mFarthest = mTargetDistance + offset;
                }



            }

            // The view spans virtual size times zoom in world units, so min is half of that; at
            // 1024 by 768 and zoom 1 the camera stays at least (512, 384) from the origin and, for
            // a 4000 by 3000 boundary, at most (3488, 2616).
            Vector2 mWindowTopLeft = this.mDisplaySize / 2.0f;
            Vector2 mWindowBottomRight = this.mDisplaySize / (this.mVirtualScreenSize * this.mZoom);

            Vector2 mMaximumCameraPosition = mBoundary - mWindowTopLeft / mWindowBottomRight;
            Vector2 mMinimumCameraPosition = mWindowTopLeft / mWindowBottomRight;

            // With speed 0.05 a 200-unit gap closes by 10 this update; the bounds above use the
            // zoom from the previous update.
            this.mPosition += (mCentroid - this.mPosition) * this.mScrollSpeed;

            mMinimumCameraPosition.X -= this.mBoundaryBorderLeft;
            mMinimumCameraPosition.Y -= this.mBoundaryBorderTop;
            mMaximumCameraPosition.X += this.mBoundaryBorderRight;
            mMaximumCameraPosition.Y += this.mBoundaryBorderBottom;

            // If the boundary is smaller than the view, min exceeds max and the later max checks
            // win.
            if (this.mPosition.X < mMinimumCameraPosition.X)
                this.mPosition.X = mMinimumCameraPosition.X;

            if (this.mPosition.Y < mMinimumCameraPosition.Y)
                this.mPosition.Y = mMinimumCameraPosition.Y;

            if (this.mPosition.X > mMaximumCameraPosition.X)
                this.mPosition.X = mMaximumCameraPosition.X;

            if (this.mPosition.Y > mMaximumCameraPosition.Y)
                this.mPosition.Y = mMaximumCameraPosition.Y;


            // The 0.4 floor keeps this at least 0.8; a spread of 1024 gives 2.0.
            float orig = Math.Max(mFarthest / this.mVirtualScreenSize.X, 0.4f) * 2.0f;

            this.mZoomTarget = orig + mCentroidVelocity.Length() / 6.0f;


            // Caps the target at mMaxZoom; with the default 2.4, spreads past about 1229 zoom out
            // no further.
            this.mZoomTarget = Math.Min(this.mMaxZoom, orig);


            float mAddonZoom = 1.0f;
            // A lone target is cast to PlayerPawn, so it must be one; its multiplier is 1.8, or
            // 2.5 while ForceZoomOut is set, while several targets keep 1.0.
            if (mTargets.Count == 1)
            {
                for (int i = 0; i < mTargets.Count; i++)
                {
                    PlayerPawn mPlayer = (PlayerPawn)(mTargets[i]);
                    mAddonZoom = 1.8f;

                    if (mPlayer.ForceZoomOut)
                        mAddonZoom = 2.5f;
                }
            }
            

            float mSpeed = 0.03f;
            // The zoom grows at 3% of the gap per update but shrinks at only 0.5%.
            if (((this.mZoomTarget * mAddonZoom) - this.mZoom) < 0.0f)
                mSpeed = 0.005f;
            // From zoom 1 toward 0.8 times 1.8 = 1.44, the gap 0.44 at speed 0.03 moves zoom to
            // 1.0132; the fast growth pulls the view out quickly and the slow shrink brings it
            // back gently.
            this.mZoom += ((this.mZoomTarget * mAddonZoom) - this.mZoom) * mSpeed;
        }

        /// <summary>
        /// Pixels per world unit are display over virtual size times zoom and mZoomModify, so a
        /// modifier above 1 draws this sprite smaller and nearer the screen centre.
        /// </summary>
        public void DrawSprite(SpriteBatch mSpriteBatch,
                               Texture2D mTexture,
                               Vector2 mLocation,
                               Color mColor,
                               float mRotation,
                               Vector2 mOrigin,
                               Vector2 mScale,
                               SpriteEffects mSpriteEffects,
                               float mZoomModify)
        {

            //Center the screen first then do camera zoom then move camera and draw the item

            Vector2 mUniformScale = this.mDisplaySize / (this.mVirtualScreenSize * this.mZoom * mZoomModify);
            Vector2 mScreenPosition = this.mDisplaySize / 2.0f;

            // At 1280 by 960, zoom 1 and modifier 1 the scale is 1.25, so a sprite 100 units right
            // of the camera lands at x = 640 + 125 = 765.
            Vector2 mTransformedPosition = (mLocation - this.mPosition) * mUniformScale + mScreenPosition;
            Vector2 mTransformedSclae = mScale * mUniformScale;

            mSpriteBatch.Draw(mTexture, mTransformedPosition, null, mColor, mRotation, mOrigin, mTransformedSclae, mSpriteEffects, 0.0f);
        }

        /// <summary>
        /// The location is a fraction of the display and the scale follows only the
        /// display-to-virtual ratio, so UI stays put whatever the camera does; (0.5, 0.5) on 1280
        /// by 960 is (640, 480).
        /// </summary>
        public void DrawUI(SpriteBatch mSpriteBatch,
                           Texture2D mTexture,
                           Vector2 mLocation,
                           Color mColor,
                           float mRotation,
                           Vector2 mOrigin,
                           Vector2 mScale,
                           SpriteEffects mSpriteEffects)
        {
            Vector2 mUniformScale = this.mDisplaySize / (this.mVirtualScreenSize);

            Vector2 mTrasnformedPosition = mLocation * this.mDisplaySize;
            Vector2 mTransformedScale = mScale * mUniformScale;

            mSpriteBatch.Draw(mTexture, mTrasnformedPosition, null, mColor, mRotation, mOrigin, mTransformedScale, mSpriteEffects, 0.0f);
        }

        public void DrawFont(SpriteBatch mSpriteBatch, string mText, SpriteFont mFont, Vector2 mLocation, Color mColor)
        {
            // Only the location is scaled; the text keeps its font's pixel size at any resolution.
            Vector2 mTransformedLocation = mLocation * this.mDisplaySize;
            mSpriteBatch.DrawString(mFont, mText, mTransformedLocation, mColor);
        }

        public void DrawDigits(SpriteBatch mSpriteBatch, int mNumber, Texture2D[] mDigits, Vector2 mLocation, float mSpacing, float mScale, Color mColor)
        {
            // Negative numbers draw nothing, since a minus sign has no digit texture.
            if (mNumber < 0)
                return;

            string text = Convert.ToString(mNumber);

            byte[] ba = mEncoding.GetBytes(text);


            //Write the number into an array
            //Draw the array of digits but place it to the right of each spawning element


            Vector2 mOrigin;
            for (int i = 0; i < ba.Length; i++)
            {
                // ASCII '0' is 48, so each character becomes its digit value; mDigits must hold
                // ten textures indexed 0 to 9, and 42 draws mDigits[4] then mDigits[2].
                int id = ba[i] - 48;
                mOrigin = new Vector2(mDigits[id].Width, mDigits[id].Height) / 2.0f;

                // Each digit is centred on its origin and shifted right by spacing times scale in
                // display fractions, the units DrawUI expects.
                this.DrawUI(mSpriteBatch, mDigits[id], mLocation + new Vector2(i * mSpacing * mScale, 0), mColor, 0.0f, mOrigin, new Vector2(mScale), SpriteEffects.None);
            }

        }
        /// <summary>
        /// Unlike the int overload there is no sign check, so every character must be '0' to '9' to
        /// index mDigits.
        /// </summary>
        public void DrawDigits(SpriteBatch mSpriteBatch, string mNumber, Texture2D[] mDigits, Vector2 mLocation, float mSpacing, float mScale, Color mColor)
        {
            if (mNumber.Length > 3)
                Console.WriteLine(mNumber);

            byte[] ba = mEncoding.GetBytes(mNumber);

            //Write the number into an array
            //Draw the array of digits but place it to the right of each spawning element

            Vector2 mOrigin;
            for (int i = 0; i < ba.Length; i++)
            {
                int id = ba[i] - 48;
                mOrigin = new Vector2(mDigits[id].Width, mDigits[id].Height) / 2.0f;
                this.DrawUI(mSpriteBatch, mDigits[id], mLocation + new Vector2(i * mSpacing * mScale, 0), mColor, 0.0f, mOrigin, new Vector2(mScale), SpriteEffects.None);
            }

        }
    }
}
