// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
// The game imports these two namespaces but calls nothing in them. A namespace only exists in a
// compiled library through a type, so each holds one internal marker type that nothing can use.

namespace XNALib.GZipTools
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    // XNA's Xbox Live sign-in services have no MonoGame counterpart.
    internal static class NamespaceMarker
    {
    }
}
