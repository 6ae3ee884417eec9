/*
 * Slides a glyph's romaji in from the right edge of the engine's native area until it reaches the
 * left edge of the level's target rectangle. StartNewSlide sets the glyph, resets X and raises
 * IsSliding. Update then moves it left until arrival clears the flag, and Draw renders it at the
 * current spot.
 */
using Microsoft.Xna.Framework;

namespace JKTG.Games.MultiCar
{
	public class SlideIn
	{
		private Glyph GlyphToSlideIn;
		public bool IsSliding { get; private set; }
		/// <summary>
		/// Y stays fixed at the target rectangle's top and is read from the static Level values
		/// when the object is built.
		/// </summary>
		private Vector2 Location    = new Vector2(0, Level.GlyphToShootDrawRect.Top);
		private XNALib.Size GlyphDrawSize = new XNALib.Size(Level.GlyphToShootDrawRect.Width, Level.GlyphToShootDrawRect.Height);

		public SlideIn() { IsSliding = false; }

		public void StartNewSlide(Glyph glyph)
		{
			GlyphToSlideIn = glyph;
			Location.X = Engine.Instance.NativeArea.Width;
			IsSliding = true;
		}

		public void Update(GameTime gameTime)
		{
			// Moves a fixed 15 units per call, not per elapsed time; from X 800 to a target of 100
			// this takes 47 calls.
			Location.X -= 15;
			if(Location.X <= Level.GlyphToShootDrawRect.X)
				IsSliding = false;
		}

		public void Draw()
		{
			// StartNewSlide must run first, since the glyph is unset until then.
			GlyphToSlideIn.DrawRomaji(Level.RomajiGUIFont, new Rectangle(Location.Xi(), Location.Yi(), Level.GlyphToShootDrawRect.Width, Level.GlyphToShootDrawRect.Height), Color.Orange);
		}
	}
}
