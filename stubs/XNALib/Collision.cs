// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;

namespace XNALib
{
    public static class Collision
    {
        /// <summary>True when the point lies inside the rectangle (right and bottom edges excluded).</summary>
        public static bool PointIsInRect(Vector2 point, Rectangle rect)
        {
            return point.X >= rect.Left && point.X < rect.Right &&
                   point.Y >= rect.Top && point.Y < rect.Bottom;
        }

        /// <summary>The inner rectangle, keeping its size, moved so its centre is the outer one's.</summary>
        public static Rectangle CenterRects(Rectangle outer, Rectangle inner)
        {
            return new Rectangle(
                outer.X + (outer.Width - inner.Width) / 2,
                outer.Y + (outer.Height - inner.Height) / 2,
                inner.Width,
                inner.Height);
        }
    }
}
