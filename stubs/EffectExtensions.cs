// Stand-in for XNA 3.1's Effect.Begin/End and EffectPass.Begin/End, which MonoGame lacks. MonoGame
// applies a pass with EffectPass.Apply and has nothing to open or close around it, so Begin of a
// pass hands on to Apply and the rest do nothing.
namespace Microsoft.Xna.Framework.Graphics
{
    public static class EffectExtensions
    {
        public static void Begin(this Effect effect)
        {
        }

        public static void End(this Effect effect)
        {
        }

        public static void Begin(this EffectPass pass)
        {
            pass.Apply();
        }

        public static void End(this EffectPass pass)
        {
        }
    }
}
