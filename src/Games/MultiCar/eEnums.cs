/*
 * Declares the quiz direction between glyph and romaji, and four drive directions.
 */
using Microsoft.Xna.Framework;

namespace JKTG.Games.MultiCar
{
    public enum eLanguageDirection
    {
        Glyph2Rom, Rom2Glyph
    }

    public enum eDriveDirection
    {
        Up,
        Right,
        Down,
        Left
    }
}
