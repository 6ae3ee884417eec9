/*
 * Names the cells of one texture atlas, which is laid out as a grid of 128-by-128 cells, so
 * drawing code can pick a cell by name instead of by coordinates. Each field's X and Y are
 * multiples of 128, which gives column X/128 and row Y/128. For example, HA at (1920, 128) is
 * column 15 of row 1. The class holds only these read-only values and needs no setup or call
 * order. No two fields share a cell. The rightmost and lowest cells end at X 2048 and Y 1280, so
 * the atlas must be at least that large.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XNALib;

namespace JKTG
{
    /// <summary>
    /// Holds 107 rectangles in ten rows, and each full row has 16 cells at X 0 through 1920. Within
    /// rows 1 to 5, and again within rows 6 to 8, the names run in alphabetical order and wrap to
    /// the next row after every 16.
    /// </summary>
    public static class GT
    {
        /// <summary>
        /// Row 0 (Y 0) holds only five cells, in columns 0 through 4, and the rest of that row is
        /// not named here.
        /// </summary>
        public static readonly Rectangle A = new Rectangle(0, 0, 128, 128);
        public static readonly Rectangle E = new Rectangle(128, 0, 128, 128);
        public static readonly Rectangle I = new Rectangle(256, 0, 128, 128);
        public static readonly Rectangle O = new Rectangle(384, 0, 128, 128);
        public static readonly Rectangle U = new Rectangle(512, 0, 128, 128);
        /// <summary>
        /// Row 1 (Y 128) starts a run that fills every column from 0 to 15 in rows 1 to 4. A name's
        /// column is therefore its position in the run modulo 16: BA is position 0, and HE, the
        /// seventeenth, wraps to column 0 of row 2.
        /// </summary>
        public static readonly Rectangle BA = new Rectangle(0, 128, 128, 128);
        public static readonly Rectangle BE = new Rectangle(128, 128, 128, 128);
        public static readonly Rectangle BI = new Rectangle(256, 128, 128, 128);
        public static readonly Rectangle BO = new Rectangle(384, 128, 128, 128);
        public static readonly Rectangle BU = new Rectangle(512, 128, 128, 128);
        public static readonly Rectangle CHI = new Rectangle(640, 128, 128, 128);
        public static readonly Rectangle DA = new Rectangle(768, 128, 128, 128);
        public static readonly Rectangle DE = new Rectangle(896, 128, 128, 128);
        public static readonly Rectangle DO = new Rectangle(1024, 128, 128, 128);
        public static readonly Rectangle FU = new Rectangle(1152, 128, 128, 128);
        public static readonly Rectangle GA = new Rectangle(1280, 128, 128, 128);
        public static readonly Rectangle GE = new Rectangle(1408, 128, 128, 128);
        public static readonly Rectangle GI = new Rectangle(1536, 128, 128, 128);
        public static readonly Rectangle GO = new Rectangle(1664, 128, 128, 128);
        public static readonly Rectangle GU = new Rectangle(1792, 128, 128, 128);
        public static readonly Rectangle HA = new Rectangle(1920, 128, 128, 128);
        /// <summary>
        /// First cell of row 2 at Y 256, wrapped here because HA took column 15 of the row above.
        /// </summary>
        public static readonly Rectangle HE = new Rectangle(0, 256, 128, 128);
        public static readonly Rectangle HI = new Rectangle(128, 256, 128, 128);
        public static readonly Rectangle HO = new Rectangle(256, 256, 128, 128);
        public static readonly Rectangle JI = new Rectangle(384, 256, 128, 128);
        public static readonly Rectangle KA = new Rectangle(512, 256, 128, 128);
        public static readonly Rectangle KE = new Rectangle(640, 256, 128, 128);
        public static readonly Rectangle KI = new Rectangle(768, 256, 128, 128);
        public static readonly Rectangle KO = new Rectangle(896, 256, 128, 128);
        public static readonly Rectangle KU = new Rectangle(1024, 256, 128, 128);
        public static readonly Rectangle MA = new Rectangle(1152, 256, 128, 128);
        public static readonly Rectangle ME = new Rectangle(1280, 256, 128, 128);
        public static readonly Rectangle MI = new Rectangle(1408, 256, 128, 128);
        public static readonly Rectangle MO = new Rectangle(1536, 256, 128, 128);
        public static readonly Rectangle MU = new Rectangle(1664, 256, 128, 128);
        /// <summary>
        /// N is a single-letter name in the same packed run, at column 14 of row 2. Adding a cell
        /// in the middle of a run means moving every later cell in it.
        /// </summary>
        public static readonly Rectangle N = new Rectangle(1792, 256, 128, 128);
        public static readonly Rectangle NA = new Rectangle(1920, 256, 128, 128);
        public static readonly Rectangle NE = new Rectangle(0, 384, 128, 128);
        public static readonly Rectangle NI = new Rectangle(128, 384, 128, 128);
        public static readonly Rectangle NO = new Rectangle(256, 384, 128, 128);
        public static readonly Rectangle NU = new Rectangle(384, 384, 128, 128);
        public static readonly Rectangle PA = new Rectangle(512, 384, 128, 128);
        public static readonly Rectangle PE = new Rectangle(640, 384, 128, 128);
        public static readonly Rectangle PI = new Rectangle(768, 384, 128, 128);
        public static readonly Rectangle PO = new Rectangle(896, 384, 128, 128);
        public static readonly Rectangle PU = new Rectangle(1024, 384, 128, 128);
        public static readonly Rectangle RA = new Rectangle(1152, 384, 128, 128);
        public static readonly Rectangle RE = new Rectangle(1280, 384, 128, 128);
        public static readonly Rectangle RI = new Rectangle(1408, 384, 128, 128);
        public static readonly Rectangle RO = new Rectangle(1536, 384, 128, 128);
        public static readonly Rectangle RU = new Rectangle(1664, 384, 128, 128);
        public static readonly Rectangle SA = new Rectangle(1792, 384, 128, 128);
        public static readonly Rectangle SE = new Rectangle(1920, 384, 128, 128);
        /// <summary>
        /// Row 4 at Y 512 is the last full row of the first run and ends with ZO in column 15, so
        /// the run's final name spills into row 5.
        /// </summary>
        public static readonly Rectangle SHI = new Rectangle(0, 512, 128, 128);
        public static readonly Rectangle SO = new Rectangle(128, 512, 128, 128);
        public static readonly Rectangle SU = new Rectangle(256, 512, 128, 128);
        public static readonly Rectangle TA = new Rectangle(384, 512, 128, 128);
        public static readonly Rectangle TE = new Rectangle(512, 512, 128, 128);
        public static readonly Rectangle TO = new Rectangle(640, 512, 128, 128);
        public static readonly Rectangle TSU = new Rectangle(768, 512, 128, 128);
        public static readonly Rectangle WA = new Rectangle(896, 512, 128, 128);
        public static readonly Rectangle WE = new Rectangle(1024, 512, 128, 128);
        public static readonly Rectangle WO = new Rectangle(1152, 512, 128, 128);
        public static readonly Rectangle YA = new Rectangle(1280, 512, 128, 128);
        public static readonly Rectangle YO = new Rectangle(1408, 512, 128, 128);
        public static readonly Rectangle YU = new Rectangle(1536, 512, 128, 128);
        public static readonly Rectangle ZA = new Rectangle(1664, 512, 128, 128);
        public static readonly Rectangle ZE = new Rectangle(1792, 512, 128, 128);
        public static readonly Rectangle ZO = new Rectangle(1920, 512, 128, 128);
        /// <summary>
        /// Row 5 at Y 640 holds only this cell, and columns 1 to 15 of that row are unnamed.
        /// </summary>
        public static readonly Rectangle ZU = new Rectangle(0, 640, 128, 128);
        /// <summary>
        /// A second alphabetical run begins at row 6 (Y 768) rather than continuing row 5, and it
        /// also fills 16 columns per row.
        /// </summary>
        public static readonly Rectangle BYA = new Rectangle(0, 768, 128, 128);
        public static readonly Rectangle BYO = new Rectangle(128, 768, 128, 128);
        public static readonly Rectangle BYU = new Rectangle(256, 768, 128, 128);
        public static readonly Rectangle CHA = new Rectangle(384, 768, 128, 128);
        public static readonly Rectangle CHO = new Rectangle(512, 768, 128, 128);
        public static readonly Rectangle CHU = new Rectangle(640, 768, 128, 128);
        public static readonly Rectangle GYA = new Rectangle(768, 768, 128, 128);
        public static readonly Rectangle GYO = new Rectangle(896, 768, 128, 128);
        public static readonly Rectangle GYU = new Rectangle(1024, 768, 128, 128);
        public static readonly Rectangle HYA = new Rectangle(1152, 768, 128, 128);
        public static readonly Rectangle HYO = new Rectangle(1280, 768, 128, 128);
        public static readonly Rectangle HYU = new Rectangle(1408, 768, 128, 128);
        public static readonly Rectangle JA = new Rectangle(1536, 768, 128, 128);
        public static readonly Rectangle JO = new Rectangle(1664, 768, 128, 128);
        public static readonly Rectangle JU = new Rectangle(1792, 768, 128, 128);
        public static readonly Rectangle KYA = new Rectangle(1920, 768, 128, 128);
        /// <summary>
        /// Wraps to row 7 at Y 896 because KYA took column 15 of row 6.
        /// </summary>
        public static readonly Rectangle KYO = new Rectangle(0, 896, 128, 128);
        public static readonly Rectangle KYU = new Rectangle(128, 896, 128, 128);
        public static readonly Rectangle MYA = new Rectangle(256, 896, 128, 128);
        public static readonly Rectangle MYO = new Rectangle(384, 896, 128, 128);
        public static readonly Rectangle MYU = new Rectangle(512, 896, 128, 128);
        public static readonly Rectangle NYA = new Rectangle(640, 896, 128, 128);
        public static readonly Rectangle NYO = new Rectangle(768, 896, 128, 128);
        public static readonly Rectangle NYU = new Rectangle(896, 896, 128, 128);
        public static readonly Rectangle PYA = new Rectangle(1024, 896, 128, 128);
        public static readonly Rectangle PYO = new Rectangle(1152, 896, 128, 128);
        public static readonly Rectangle PYU = new Rectangle(1280, 896, 128, 128);
        public static readonly Rectangle RYA = new Rectangle(1408, 896, 128, 128);
        public static readonly Rectangle RYO = new Rectangle(1536, 896, 128, 128);
        public static readonly Rectangle RYU = new Rectangle(1664, 896, 128, 128);
        public static readonly Rectangle SHA = new Rectangle(1792, 896, 128, 128);
        public static readonly Rectangle SHO = new Rectangle(1920, 896, 128, 128);
        /// <summary>
        /// Sole cell of row 8 at Y 1024; the second run has 33 names, which is two full rows plus
        /// this one.
        /// </summary>
        public static readonly Rectangle SHU = new Rectangle(0, 1024, 128, 128);
        /// <summary>
        /// Row 9 at Y 1152 holds four cells, in columns 0 to 3, that sit outside both alphabetical
        /// runs. As the lowest row, it is why the atlas must reach Y 1280.
        /// </summary>
        public static readonly Rectangle Space = new Rectangle(0, 1152, 128, 128);
        public static readonly Rectangle Choonpu = new Rectangle(128, 1152, 128, 128);
        public static readonly Rectangle Dot = new Rectangle(256, 1152, 128, 128);
        public static readonly Rectangle Sokuon = new Rectangle(384, 1152, 128, 128);
    }
}
