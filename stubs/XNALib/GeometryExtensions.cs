// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
// These extensions sit in MonoGame's own namespace: the game calls Xi/Yi on a Vector2 in files that
// import only Microsoft.Xna.Framework, not XNALib.
namespace Microsoft.Xna.Framework
{
    public static class XNALibGeometryExtensions
    {
        /// <summary>X truncated to whole pixels.</summary>
        public static int Xi(this Vector2 v)
        {
            return (int)v.X;
        }

        /// <summary>Y truncated to whole pixels.</summary>
        public static int Yi(this Vector2 v)
        {
            return (int)v.Y;
        }

        /// <summary>The centre of the rectangle, e.g. (0,0,100,50) gives (50,25).</summary>
        public static Vector2 CenterVector(this Rectangle rect)
        {
            return new Vector2(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
        }
    }
}
