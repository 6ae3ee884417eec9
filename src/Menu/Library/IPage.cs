/*
 * Declares the single Draw method that a library menu page must provide.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JKTG.Menu.Library
{
	public interface IPage
	{
		void Draw();
	}
}
