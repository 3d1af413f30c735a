// Stand-in for the XNA 3.1 graphics members that MonoGame no longer has: each hands on to
// MonoGame's own API with XNA 3.1's meaning (AlphaBlend is not premultiplied, a render target is
// itself its texture, a pass begins by being applied).

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// XNA 3.1's sprite blend modes.
    /// </summary>
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive
    }

    /// <summary>
    /// XNA 3.1's device state saving for SpriteBatch; MonoGame always restores its own state.
    /// </summary>
    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public static class Xna31GraphicsExtensions
    {
        static BlendState ToBlendState(SpriteBlendMode mBlendMode)
        {
            switch (mBlendMode)
            {
                case SpriteBlendMode.AlphaBlend:
                    return BlendState.NonPremultiplied;
                case SpriteBlendMode.Additive:
                    return BlendState.Additive;
                default:
                    return BlendState.Opaque;
            }
        }

        public static void Begin(this SpriteBatch mSpriteBatch, SpriteBlendMode mBlendMode)
        {
            mSpriteBatch.Begin(SpriteSortMode.Deferred, ToBlendState(mBlendMode));
        }

        public static void Begin(this SpriteBatch mSpriteBatch, SpriteBlendMode mBlendMode, SpriteSortMode mSortMode, SaveStateMode mStateMode)
        {
            mSpriteBatch.Begin(mSortMode, ToBlendState(mBlendMode));
        }

        public static void SetRenderTarget(this GraphicsDevice mDevice, int mIndex, RenderTarget2D mTarget)
        {
            mDevice.SetRenderTarget(mTarget);
        }

        public static Texture2D GetTexture(this RenderTarget2D mTarget)
        {
            return mTarget;
        }

        public static void Begin(this Effect mEffect)
        {
        }

        public static void End(this Effect mEffect)
        {
        }

        public static void Begin(this EffectPass mPass)
        {
            mPass.Apply();
        }

        public static void End(this EffectPass mPass)
        {
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public static class Xna31ColorExtensions
    {
        extension(Color)
        {
            /// <summary>
            /// XNA 3.1's transparent white (255, 255, 255, 0).
            /// </summary>
            public static Color TransparentWhite => new Color((byte)255, (byte)255, (byte)255, (byte)0);
        }
    }
}
