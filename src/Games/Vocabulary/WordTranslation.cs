namespace JKTG.Games.Vocabulary
{
	/// <summary>
	/// One accepted translation of a word, with the optional display values applied once it has
	/// been typed correctly.
	/// </summary>
	public class WordTranslation
	{
		public string Translation;
		/// <summary>
		/// Appended to the typed translation; null when the word list gives none.
		/// </summary>
		public string ExtendValue;
		/// <summary>
		/// Shown instead of the typed translation; null when the word list gives none.
		/// </summary>
		public string ReplaceValue;
	}
}
