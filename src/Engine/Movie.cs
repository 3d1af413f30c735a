/*
 * Plays a frame-based timeline of up to 10 layers, each holding tweened scalar keys and named
 * function cues. Keys and cues are stored per layer at the next free slot. Play sets the start
 * frame, and each Update fires the cues on the current frame through the virtual Functions, then
 * advances one frame. Playback stops at the last frame or on a "stop" cue. GetScalar reads a
 * layer's eased value at the current frame, so it reflects the latest Update.
 */
using System;
using Microsoft.Xna.Framework;

namespace KittyRun.Engine
{
    //------------------------------------------------------
    //
    // Movie
    //
    //------------------------------------------------------
    public abstract class Movie
    {
        bool mPlaying = false;
        int mTotalFrames = 10;
        float mCurrentFrame = 0;
        public bool IsPlaying { get { return mPlaying; } }

        int mLastFrame;

        /// <summary>
        /// First index is the layer (0-9), second the slot; a layer holds at most mTotalFrames
        /// keys, and mScalars counts slots used per layer.
        /// </summary>
        float[,] mScalarStartValues;
        float[,] mScalarEndValues;
        float[,] mScalarEaseValues;
        int[,] mScalarStartFrames;
        int[,] mScalarEndFrames;
        int[] mScalars;

        string[,] mFunctionValues;
        int[,] mFunctionFrames;
        int[] mFunctions;

        public Movie(int mTotalFrames)
        {
            this.mTotalFrames = mTotalFrames;
            mScalarStartValues = new float[10,mTotalFrames];
            mScalarEndValues = new float[10, mTotalFrames];
            mScalarEaseValues = new float[10, mTotalFrames];
            mScalarStartFrames = new int[10, mTotalFrames];
            mScalarEndFrames = new int[10, mTotalFrames];

            mFunctionValues = new string[10,mTotalFrames];
            mFunctionFrames = new int[10,mTotalFrames];

            mScalars = new int[10];
            mFunctions = new int[10];
        }

        /// <summary>
        /// Appends to the layer's next slot; a layer outside 0-9, or more than mTotalFrames keys on
        /// one layer, throws IndexOutOfRangeException.
        /// </summary>
        public void AddScalar(float mStartValue, float mEndValue, int mStartFrame, int mEndFrame, float mEase, int mLayer)
        {
            mScalarEaseValues[mLayer, mScalars[mLayer]] = mEase;
            mScalarStartValues[mLayer, mScalars[mLayer]] = mStartValue;
            mScalarEndValues[mLayer, mScalars[mLayer]] = mEndValue;
            mScalarStartFrames[mLayer, mScalars[mLayer]] = mStartFrame;
            mScalarEndFrames[mLayer, mScalars[mLayer]] = mEndFrame;
            mScalars[mLayer]++;
        }

        public void AddFunction(string mFunctionName, int mFrame, int mLayer)
        {
            mFunctionValues[mLayer, mFunctions[mLayer]] = mFunctionName;
            mFunctionFrames[mLayer, mFunctions[mLayer]] = mFrame;
            mFunctions[mLayer]++;
        }

        public void Play(int mStartFrame)
        {
            mLastFrame = 0;
            mCurrentFrame = mStartFrame;
            mPlaying = true;
        }

        /// <summary>
        /// Advances one frame per call. A "stop" cue clears mPlaying and steps the frame back, so
        /// the increment leaves it on the stop frame; other cues on that frame still fire in this
        /// call. With 240 frames, the call on frame 239 moves to 240, which clamps to 239 and ends
        /// playback.
        /// </summary>
        public void Update(int mTick)
        {
            if (mPlaying)
            {
                // Go over the functions
                for (int c = 0; c < mTotalFrames; c++)
                {
                    for (int layer = 0; layer < 10; layer++)
                    {
                        if (mFunctionFrames[layer, c] == (int)mCurrentFrame)
                        {
                            Functions(mFunctionValues[layer,c]);
                            if (mFunctionValues[layer, c] == "stop")
                            {
                                mPlaying = false;
                                mCurrentFrame--;
                            }
                        }
                    }
                }
                mCurrentFrame++;
            }

            if (mCurrentFrame >= mTotalFrames)
            {
                mPlaying = false;
                mCurrentFrame = mTotalFrames-1;
            }
        }

        public virtual void Functions(string mFunctionName) { }

        /// <summary>
        /// Uses the first key added whose range covers the current frame, so at a shared boundary
        /// frame the earlier key wins; -1 is returned when none covers it. With t = (frame - start)
        /// / (end - start), ease e &gt;= 0 gives t^e and e &lt; 0 gives 1 - (1 - t)^-e. Example: 0
        /// to 1 over frames 0-30, ease 2, frame 15: t = 0.5, result 0.25.
        /// </summary>
        public float GetScalar(int mLayer)
        {
            for (int c = 0; c < mTotalFrames; c++)
            {
                if (mScalarStartFrames[mLayer, c] <= mCurrentFrame && mScalarEndFrames[mLayer, c] >= mCurrentFrame)
                {
                    float mEase = mScalarEaseValues[mLayer, c];
                    float mStartFrames = mScalarStartFrames[mLayer, c];
                    float mEndFrames = mScalarEndFrames[mLayer, c];
                    float mValue3 = mEndFrames - mStartFrames;
                    float mValue = (mCurrentFrame - mStartFrames) / mValue3;
                    if (mValue > 1.0f)
                    {
                        mValue = 1.0f;
                    }
                    if (mEase >= 0)
                    {
                        mValue = (float)Math.Pow(mValue, mEase);
                    }
                    else
                    {
                        mValue = (float)Math.Pow(1.0f - mValue, -mEase);
                        mValue = 1.0f - mValue;
                    }
                    return MathHelper.Lerp(mScalarStartValues[mLayer, c], mScalarEndValues[mLayer, c], mValue);
                }
            }
            return -1.0f;
        }
    }
}
