/*
 * Defines the three glyph kinds and a Glyph that loads its image from disk and draws either that
 * image or its romaji with the engine's shared sprite batch. The constructor joins the settings'
 * glyph folder, a per-type subfolder and the file name. It then reads the texture onto the
 * graphics device and wraps any load failure in an exception naming the folder, texture and
 * romaji. Setting Romaji also rebuilds an uppercase StringBuilder copy, so both forms stay in
 * step.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.IO;
using System.Text;
using XNALib;

namespace JKTG
{
	public enum eGlyphType
	{
		Katakana,
		Hiragana,
		Kanji
	}

	public class Glyph
	{
		string m_Romaji;

		public eGlyphType GlyphType { get; private set; }
		public Texture2D Texture { get; private set; }

		public string Romaji
		{
			get { return m_Romaji; }
			set
			{
				m_Romaji = value;
				// The uppercase copy is rebuilt on every set; a null value throws here.
				RomajiSB = new StringBuilder(value.ToUpper());
			}
		}

		public StringBuilder RomajiSB { get; private set; }

		public GlyphData LibraryData { get; private set; }

		private static Dictionary<eGlyphType, string> FolderLookup = new Dictionary<eGlyphType, string>()
		{
			{ eGlyphType.Katakana, "Katakana/" },
			{ eGlyphType.Hiragana, "Hiragana/" },
			{ eGlyphType.Kanji,    "Kanji/" }
		};

		/// <summary>
		/// Rotation pivot, in texture pixels, used only by the rotated Draw overload.
		/// </summary>
		private static Vector2 origin = new Vector2(250, 250);

		public Glyph(eGlyphType glyphType, string texture, string romaji, GlyphData glyphData)
		{
			LibraryData = glyphData;
			GlyphType = glyphType;
			// An unknown glyph type would throw here, before any file access.
			string textureFolder = SettingsMgr.Instance.GlyphFolder + FolderLookup[glyphType];
			string texturePath = textureFolder + texture;
			try
			{
				using (FileStream stream = File.OpenRead(texturePath))
				{
					Texture = Texture2D.FromStream(Engine.Instance.Graphics.GraphicsDevice, stream);
				}
			}
			catch(Exception e)
			{
				throw new Exception("Glyph.cs >> Glyph might be missing. folder:\"" + textureFolder + "\" texture:\"" + texture + "\" romaji:\"" + romaji + "\"" + Environment.NewLine + "Original Exception: " + e);
			}
			// Assigned last, so Romaji is only set once the texture has loaded.
			Romaji = romaji;
		}

		public void Draw(Vector2 location, Size drawSize)
		{
			Engine.Instance.SpriteBatch.Draw(Texture, new Rectangle(location.Xi(), location.Yi(), drawSize.Width, drawSize.Height), Color.White);
		}

		public void Draw(Vector2 location, Size drawSize, float rotation)
		{
			Engine.Instance.SpriteBatch.Draw(Texture, new Rectangle(location.Xi(), location.Yi(), drawSize.Width, drawSize.Height), null, Color.White, rotation, origin, SpriteEffects.None, 0);
		}

		public void DrawRomaji(SpriteFont font, Rectangle destination, Color drawColor)
		{
			// Center romaji in drawing rect dest
			Vector2 stringDrawSize = font.MeasureString(Romaji);
			// Width and height are halved with integer division; a 200 by 100 destination at (0,0)
			// with a 60 by 20 string places the text at (70, 40).
			Vector2 stringDrawLocation = new Vector2(destination.X + (destination.Width / 2) - (stringDrawSize.X / 2),
													 destination.Y + (destination.Height / 2) - (stringDrawSize.Y / 2));
			Engine.Instance.SpriteBatch.DrawString(font, Romaji, stringDrawLocation, drawColor);
		}

		public void DrawRomaji(SpriteFont font, Vector2 location, Color drawColor)
		{
			// Draws at the given point as its top-left, without centering.
			Engine.Instance.SpriteBatch.DrawString(font, Romaji, location, drawColor);
		}
	}
}
