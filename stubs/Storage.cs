// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage namespace, which MonoGame lacks.
// The game names it in a using only and calls nothing from it, so the namespace holds only the one
// internal type that a referenced assembly needs for the namespace to exist at all.
namespace Microsoft.Xna.Framework.Storage
{
    internal static class NamespaceMarker
    {
    }
}
