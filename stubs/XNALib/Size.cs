// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Globalization;

namespace XNALib
{
    /// <summary>A width and a height in pixels.</summary>
    public struct Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>"WIDTHxHEIGHT", e.g. "1280x800"; Str2Size reads it back.</summary>
        public string ToStringForSaving()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}x{1}", Width, Height);
        }

        /// <summary>Parses "WIDTHxHEIGHT"; throws FormatException on anything else.</summary>
        public static Size Str2Size(string str)
        {
            if (str == null)
                throw new FormatException("No size given.");
            string[] parts = str.Trim().Split('x', 'X');
            if (parts.Length != 2)
                throw new FormatException(string.Format("\"{0}\" is not a size like 1280x800.", str));
            return new Size(
                int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
        }
    }
}
