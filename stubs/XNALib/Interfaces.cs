// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;

namespace XNALib
{
    /// <summary>A screen: the engine's active state is updated and drawn once per frame.</summary>
    public interface IActiveState
    {
        void Update(GameTime gameTime);
        void Draw();
    }

    /// <summary>Marks the game's engine class; nothing is called through it.</summary>
    public interface IEngine
    {
    }

    /// <summary>An object that flags itself as finished so its owner can drop or recycle it.</summary>
    public interface IXNADispose
    {
        bool IsDisposed { get; }
    }
}
