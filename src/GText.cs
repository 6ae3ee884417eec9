/*
 * Draws romanized Japanese syllables as glyphs cut from a katakana or a hiragana sheet texture,
 * using source rectangles that the constructor gathers into a static list and a static
 * string-keyed table. Callers look up rectangles by key in CharLookup and pass them to DrawK or
 * DrawH, which forward to one of two private Draw routines: one lays glyphs out in a single row
 * from a point, the other wraps them inside a destination rectangle and returns what did not fit.
 * GetAABB gives the box of one row, which the background-drawing overloads fill before the glyphs.
 * Constructing a GText builds the shared static collections, so that must happen before they are
 * read.
 */
namespace JKTG
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using XNALib;

    public class GText
	{
		#region Fields
		public const int SheetCharacterSize = 128;
		public static GText Instance;
		/// <summary>
		/// Extra pixels between glyph cells: X between neighbours on a row, Y between rows in the
		/// wrapping Draw; the single-row Draw uses only X.
		/// </summary>
		public Point CharacterSpacing = Point.Zero;
		/// <summary>
		/// Static and shared by every instance; both fields are initialized from Common.str2Tex
		/// with their asset paths before any instance is constructed.
		/// </summary>
		private static readonly Texture2D
			KatakanaSheet = Common.str2Tex("Text/KatakanaSheet"),
			HiraganaSheet = Common.str2Tex("Text/HiraganaSheet");
		/// <summary>
		/// Every glyph rectangle in the order the constructor adds them; null until a GText has
		/// been constructed.
		/// </summary>
		public static List<Rectangle> AllCharacters;
		/// <summary>
		/// Maps an uppercase romanized key to its glyph rectangle, plus the keys " ", "--", "." and
		/// "DD"; lookups use the default case-sensitive comparer, so "ka" is not found while "KA"
		/// is.
		/// </summary>
		public static Dictionary<string, Rectangle> CharLookup;
		#endregion

		/// <summary>
		/// Replaces both static collections with fresh ones on every construction, so a second
		/// GText discards the earlier tables instead of adding duplicate keys, which Dictionary.Add
		/// would reject with an exception.
		/// </summary>
		public GText()
		{
			// HACK LIST
			AllCharacters = new List<Rectangle>();
			// Vowels first, then consonant rows alphabetically, then the combined YA/YO/YU
			// syllables, then the four non-syllable glyphs; any index into AllCharacters depends
			// on this order.
			AllCharacters.Add(GT.A);
			AllCharacters.Add(GT.E);
			AllCharacters.Add(GT.I);
			AllCharacters.Add(GT.O);
			AllCharacters.Add(GT.U);

			AllCharacters.Add(GT.BA);
			AllCharacters.Add(GT.BE);
			AllCharacters.Add(GT.BI);
			AllCharacters.Add(GT.BO);
			AllCharacters.Add(GT.BU);

			AllCharacters.Add(GT.CHI);

			AllCharacters.Add(GT.DA);
			AllCharacters.Add(GT.DE);
			AllCharacters.Add(GT.DO);
			
			AllCharacters.Add(GT.FU);

			AllCharacters.Add(GT.GA);
			AllCharacters.Add(GT.GE);
			AllCharacters.Add(GT.GI);
			AllCharacters.Add(GT.GO);
			AllCharacters.Add(GT.GU);

			AllCharacters.Add(GT.HA);
			AllCharacters.Add(GT.HE);
			AllCharacters.Add(GT.HI);
			AllCharacters.Add(GT.HO);

			AllCharacters.Add(GT.JI);

			AllCharacters.Add(GT.KA);
			AllCharacters.Add(GT.KE);
			AllCharacters.Add(GT.KI);
			AllCharacters.Add(GT.KO);
			AllCharacters.Add(GT.KU);

			AllCharacters.Add(GT.MA);
			AllCharacters.Add(GT.ME);
			AllCharacters.Add(GT.MI);
			AllCharacters.Add(GT.MO);
			AllCharacters.Add(GT.MU);

			AllCharacters.Add(GT.N);
			AllCharacters.Add(GT.NA);
			AllCharacters.Add(GT.NE);
			AllCharacters.Add(GT.NI);
			AllCharacters.Add(GT.NO);
			AllCharacters.Add(GT.NU);

			AllCharacters.Add(GT.PA);
			AllCharacters.Add(GT.PE);
			AllCharacters.Add(GT.PI);
			AllCharacters.Add(GT.PO);
			AllCharacters.Add(GT.PU);

			AllCharacters.Add(GT.RA);
			AllCharacters.Add(GT.RE);
			AllCharacters.Add(GT.RI);
			AllCharacters.Add(GT.RO);
			AllCharacters.Add(GT.RU);

			AllCharacters.Add(GT.SA);
			AllCharacters.Add(GT.SE);
			AllCharacters.Add(GT.SHI);
			AllCharacters.Add(GT.SO);
			AllCharacters.Add(GT.SU);

			AllCharacters.Add(GT.TA);
			AllCharacters.Add(GT.TE);
			AllCharacters.Add(GT.TO);
			AllCharacters.Add(GT.TSU);

			AllCharacters.Add(GT.WA);
			AllCharacters.Add(GT.WE);
			AllCharacters.Add(GT.WO);

			AllCharacters.Add(GT.YA);
			AllCharacters.Add(GT.YO);
			AllCharacters.Add(GT.YU);

			AllCharacters.Add(GT.ZA);
			AllCharacters.Add(GT.ZE);
			AllCharacters.Add(GT.ZO);
			AllCharacters.Add(GT.ZU);

			AllCharacters.Add(GT.BYA);
			AllCharacters.Add(GT.BYO);
			AllCharacters.Add(GT.BYU);

			AllCharacters.Add(GT.CHA);
			AllCharacters.Add(GT.CHO);
			AllCharacters.Add(GT.CHU);

			AllCharacters.Add(GT.GYA);
			AllCharacters.Add(GT.GYO);
			AllCharacters.Add(GT.GYU);

			AllCharacters.Add(GT.HYA);
			AllCharacters.Add(GT.HYO);
			AllCharacters.Add(GT.HYU);

			AllCharacters.Add(GT.JA);
			AllCharacters.Add(GT.JO);
			AllCharacters.Add(GT.JU);

			AllCharacters.Add(GT.KYA);
			AllCharacters.Add(GT.KYO);
			AllCharacters.Add(GT.KYU);

			AllCharacters.Add(GT.MYA);
			AllCharacters.Add(GT.MYO);
			AllCharacters.Add(GT.MYU);

			AllCharacters.Add(GT.NYA);
			AllCharacters.Add(GT.NYO);
			AllCharacters.Add(GT.NYU);

			AllCharacters.Add(GT.PYA);
			AllCharacters.Add(GT.PYO);
			AllCharacters.Add(GT.PYU);

			AllCharacters.Add(GT.RYA);
			AllCharacters.Add(GT.RYO);
			AllCharacters.Add(GT.RYU);

			AllCharacters.Add(GT.SHA);
			AllCharacters.Add(GT.SHO);
			AllCharacters.Add(GT.SHU);

			// The four non-syllable glyphs close the list, after all syllables.
			AllCharacters.Add(GT.Space);
			AllCharacters.Add(GT.Choonpu);
			AllCharacters.Add(GT.Dot);
			AllCharacters.Add(GT.Sokuon);

			// Holds the same rectangles as AllCharacters under one key each; every key below is
			// distinct, as Dictionary.Add requires.
			CharLookup = new Dictionary<string, Rectangle>();

			CharLookup.Add("A", GT.A);
			CharLookup.Add("E", GT.E);
			CharLookup.Add("I", GT.I);
			CharLookup.Add("O", GT.O);
			CharLookup.Add("U", GT.U);
				
			CharLookup.Add("BA", GT.BA);
			CharLookup.Add("BE", GT.BE);
			CharLookup.Add("BI", GT.BI);
			CharLookup.Add("BO", GT.BO);
			CharLookup.Add("BU", GT.BU);
				
			CharLookup.Add("CHI", GT.CHI);
				
			CharLookup.Add("DA", GT.DA);
			CharLookup.Add("DE", GT.DE);
			CharLookup.Add("DO", GT.DO);
				
			CharLookup.Add("FU", GT.FU);
				
			CharLookup.Add("GA", GT.GA);
			CharLookup.Add("GE", GT.GE);
			CharLookup.Add("GI", GT.GI);
			CharLookup.Add("GO", GT.GO);
			CharLookup.Add("GU", GT.GU);
				
			CharLookup.Add("HA", GT.HA);
			CharLookup.Add("HE", GT.HE);
			CharLookup.Add("HI", GT.HI);
			CharLookup.Add("HO", GT.HO);
				
			CharLookup.Add("JI", GT.JI);
				
			CharLookup.Add("KA", GT.KA);
			CharLookup.Add("KE", GT.KE);
			CharLookup.Add("KI", GT.KI);
			CharLookup.Add("KO", GT.KO);
			CharLookup.Add("KU", GT.KU);
				
			CharLookup.Add("MA", GT.MA);
			CharLookup.Add("ME", GT.ME);
			CharLookup.Add("MI", GT.MI);
			CharLookup.Add("MO", GT.MO);
			CharLookup.Add("MU", GT.MU);
				
			CharLookup.Add("N", GT.N);
			CharLookup.Add("NA", GT.NA);
			CharLookup.Add("NE", GT.NE);
			CharLookup.Add("NI", GT.NI);
			CharLookup.Add("NO", GT.NO);
			CharLookup.Add("NU", GT.NU);
				
			CharLookup.Add("PA", GT.PA);
			CharLookup.Add("PE", GT.PE);
			CharLookup.Add("PI", GT.PI);
			CharLookup.Add("PO", GT.PO);
			CharLookup.Add("PU", GT.PU);
				
			CharLookup.Add("RA", GT.RA);
			CharLookup.Add("RE", GT.RE);
			CharLookup.Add("RI", GT.RI);
			CharLookup.Add("RO", GT.RO);
			CharLookup.Add("RU", GT.RU);
				
			CharLookup.Add("SA", GT.SA);
			CharLookup.Add("SE", GT.SE);
			CharLookup.Add("SHI", GT.SHI);
			CharLookup.Add("SO", GT.SO);
			CharLookup.Add("SU", GT.SU);
				
			CharLookup.Add("TA", GT.TA);
			CharLookup.Add("TE", GT.TE);
			CharLookup.Add("TO", GT.TO);
			CharLookup.Add("TSU", GT.TSU);
				
			CharLookup.Add("WA", GT.WA);
			CharLookup.Add("WE", GT.WE);
			CharLookup.Add("WO", GT.WO);
				
			CharLookup.Add("YA", GT.YA);
			CharLookup.Add("YO", GT.YO);
			CharLookup.Add("YU", GT.YU);
				
			CharLookup.Add("ZA", GT.ZA);
			CharLookup.Add("ZE", GT.ZE);
			CharLookup.Add("ZO", GT.ZO);
			CharLookup.Add("ZU", GT.ZU);
				
			CharLookup.Add("BYA", GT.BYA);
			CharLookup.Add("BYO", GT.BYO);
			CharLookup.Add("BYU", GT.BYU);
				
			CharLookup.Add("CHA", GT.CHA);
			CharLookup.Add("CHO", GT.CHO);
			CharLookup.Add("CHU", GT.CHU);
				
			CharLookup.Add("GYA", GT.GYA);
			CharLookup.Add("GYO", GT.GYO);
			CharLookup.Add("GYU", GT.GYU);
				
			CharLookup.Add("HYA", GT.HYA);
			CharLookup.Add("HYO", GT.HYO);
			CharLookup.Add("HYU", GT.HYU);
				
			CharLookup.Add("JA", GT.JA);
			CharLookup.Add("JO", GT.JO);
			CharLookup.Add("JU", GT.JU);
				
			CharLookup.Add("KYA", GT.KYA);
			CharLookup.Add("KYO", GT.KYO);
			CharLookup.Add("KYU", GT.KYU);
				
			CharLookup.Add("MYA", GT.MYA);
			CharLookup.Add("MYO", GT.MYO);
			CharLookup.Add("MYU", GT.MYU);
				
			CharLookup.Add("NYA", GT.NYA);
			CharLookup.Add("NYO", GT.NYO);
			CharLookup.Add("NYU", GT.NYU);
				
			CharLookup.Add("PYA", GT.PYA);
			CharLookup.Add("PYO", GT.PYO);
			CharLookup.Add("PYU", GT.PYU);
				
			CharLookup.Add("RYA", GT.RYA);
			CharLookup.Add("RYO", GT.RYO);
			CharLookup.Add("RYU", GT.RYU);
				
			CharLookup.Add("SHA", GT.SHA);
			CharLookup.Add("SHO", GT.SHO);
			CharLookup.Add("SHU", GT.SHU);
				
			CharLookup.Add(" ", GT.Space);
			CharLookup.Add("--", GT.Choonpu);
			CharLookup.Add(".", GT.Dot);
			CharLookup.Add("DD", GT.Sokuon);

		}

		/// <summary>
		/// Returns the box covering a row of characters: characterCnt cells of size pixels each,
		/// one cell high, with CharacterSpacing.X between cells, so 3 characters at size 32 and
		/// spacing 4 give 104x32.
		/// </summary>
		public Rectangle GetAABB(Point location, int characterCnt, int size)
		{
			// Math.Max keeps the gap count at zero for an empty row, so zero characters give width
			// 0 rather than minus one spacing.
			return new Rectangle(location.X, location.Y, (characterCnt * size) + Math.Max(characterCnt - 1, 0) * CharacterSpacing.X, (size));
		}


		#region Draw functions
		/// <summary>
		/// Fills the row's bounding box with Common.White1px50Trans tinted by backColor, then draws
		/// the glyphs through the public katakana overload; the background is queued first so the
		/// glyphs follow it in the batch.
		/// </summary>
		private void DrawK(Texture2D sheet, Vector2 location, int size, Color backColor, Color foreColor, params Rectangle[] text)
		{
			// add white 50% trans here to background
			Engine.Instance.SpriteBatch.Draw(Common.White1px50Trans, GetAABB(location.ToPoint(), text.Count(), size), backColor);
			DrawK(location, size, foreColor, text);
		}

		/// <summary>
		/// Same as the katakana version, but the glyphs go through the public hiragana overload.
		/// </summary>
		private void DrawH(Texture2D sheet, Vector2 location, int size, Color backColor, Color foreColor, params Rectangle[] text)
		{
			// add white 50% trans here to background
			Engine.Instance.SpriteBatch.Draw(Common.White1px50Trans, GetAABB(location.ToPoint(), text.Count(), size), backColor);
			DrawH(location, size, foreColor, text);
		}

		/// <summary>
		/// Lays glyphs out in one row with no wrapping: each goes into a size-by-size cell and the
		/// pen moves right by size plus CharacterSpacing.X, so at (10,20) with size 16 and spacing
		/// 2 the cells start at x 10, 28 and 46. The position is taken as integers through Xi and
		/// Yi, and an empty array draws nothing.
		/// </summary>
		private void Draw(Texture2D sheet, Vector2 location, int size, Color foreColor, params Rectangle[] text)
		{
			int x = location.Xi();
			int y = location.Yi();
			foreach (var c in text)
			{
				// c is the source rectangle on the sheet; the destination cell scales it to size
				// by size.
				Engine.Instance.SpriteBatch.Draw(sheet, new Rectangle(x, y, size, size), c, foreColor);
				x += size + CharacterSpacing.X;
			}
		}

		/// <summary>
		/// Single-row katakana drawing at a point, with no background.
		/// </summary>
		public void DrawK(Vector2 location, int size, Color foreColor, params Rectangle[] text)
		{
			Draw(KatakanaSheet, location, size, foreColor, text);
		}

		/// <summary>
		/// Single-row hiragana drawing at a point, with no background.
		/// </summary>
		public void DrawH(Vector2 location, int size, Color foreColor, params Rectangle[] text)
		{
			Draw(HiraganaSheet, location, size, foreColor, text);
		}

		/// <summary>
		/// Draws glyphs left to right inside destination, starting a new row when the next cell
		/// plus its spacing would pass the right edge, and stops once a new row would pass the
		/// bottom edge, returning the glyphs not drawn; the list is empty when all fit, including
		/// for an empty array.
		/// </summary>
		private List<Rectangle> Draw(Texture2D sheet, Rectangle destination, int size, Color foreColor, params Rectangle[] text)
		{
			List<Rectangle> remainder = new List<Rectangle>();

			int x = destination.X;
			int y = destination.Y;
			for (int i = 0; i < text.Count(); i++)
			{
				Engine.Instance.SpriteBatch.Draw(sheet, new Rectangle(x, y, size, size), text[i], foreColor);
				x += size + CharacterSpacing.X;
				// Tested after drawing, so each glyph is drawn before any fit check, even in a box
				// narrower than one cell. With X 0, Right 100, size 32 and spacing 4: after the
				// first glyph x is 36 and 36+36=72 fits; after the second x is 72 and 72+36=108
				// exceeds 100, so each row holds two glyphs.
				if (x + size + CharacterSpacing.X > destination.Right)
				{
					x = destination.X;
					y += size + CharacterSpacing.Y;
					// Same rule vertically: a new row is opened only if a whole cell plus
					// CharacterSpacing.Y fits above Bottom; otherwise every glyph after index i
					// goes into the returned list.
					if (y + size + CharacterSpacing.Y > destination.Bottom)
					{
						for (int j = i + 1; j < text.Count(); j++)
						{
							remainder.Add(text[j]);
						}
						return remainder;
					}
				}
			}
			return remainder;
		}

		/// <summary>
		/// Wrapping katakana drawing; returns the glyphs that did not fit.
		/// </summary>
		public List<Rectangle> DrawK(Rectangle destination, int size, Color foreColor, params Rectangle[] text)
		{
			return Draw(KatakanaSheet, destination, size, foreColor, text);
		}

		/// <summary>
		/// Wrapping hiragana drawing, with the same remainder rule as the katakana version.
		/// </summary>
		public List<Rectangle> DrawH(Texture2D sheet, Rectangle destination, int size, Color foreColor, params Rectangle[] text)
		{
			return Draw(HiraganaSheet, destination, size, foreColor, text);
		}
		#endregion
	}
}
