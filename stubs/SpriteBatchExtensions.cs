// Stand-in for XNA 3.1's SpriteBatch.Begin(SpriteBlendMode, SpriteSortMode, SaveStateMode), which
// MonoGame lacks: the two enums with the members the game names, and a Begin that hands on to
// MonoGame's Begin with the matching BlendState. MonoGame never saves device state, so
// SaveStateMode changes nothing.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend
    }

    public enum SaveStateMode
    {
        None
    }

    public static class SpriteBatchExtensions
    {
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, blendMode == SpriteBlendMode.AlphaBlend ? BlendState.AlphaBlend : BlendState.Opaque);
        }
    }
}
