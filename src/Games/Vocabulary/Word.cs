/*
 * Holds one vocabulary entry: its romaji, alphabet, translations, text rectangles and images, plus
 * two flags for the current round. The constructor copies the text list into an array but keeps
 * the translation and image lists by reference. ToString shows the romaji with the first
 * translation.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JKTG.Games.Vocabulary
{
	public class Word
	{
		public List<WordTranslation> Translations;
		public string Romaji;
		public Rectangle[] Text;
		/// <summary>
		/// This initial list is replaced by whatever the constructor receives.
		/// </summary>
		public List<Texture2D> CorrectImages = new List<Texture2D>();

		/// <summary>
		/// Both round flags start true for a new Word.
		/// </summary>
		public bool IsFirstOccuranceThisRound = true;
		public bool WasAnsweredCorrectlyThisRound = true;
		public string Alphabet;
		public string ExtraInfo = string.Empty;

		public Word(string romaji, string alphabet, List<WordTranslation> translations, List<Rectangle> text, List<Texture2D> correctImages)
		{
			Romaji = romaji;
			Translations = translations;
			Text = text.ToArray();
			CorrectImages = correctImages;
			Alphabet = alphabet;
		}

		public override string ToString()
		{
			// Throws if Translations is empty, because it reads index 0.
			return string.Format("{0} ({1})", Romaji, Translations[0].Translation);
		}
	}
}
