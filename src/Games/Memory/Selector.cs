using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XNALib;

namespace JKTG.Games.Memory
{
    /// <summary>
    /// Keyboard cursor over the board. The arrow keys move it over the grid and Enter in the level
    /// picks the card under it.
    /// </summary>
    public class Selector
    {
        /// <summary>
        /// NewLevel places each pair at columns x and x + 1 for every even x below ColCnt, so the
        /// board is one column wider than ColCnt.
        /// </summary>
        private const int ColumnCnt = Level.ColCnt + 1;
        private const int BorderSize = 4;

        /// <summary>
        /// The grid coordinate under the cursor. Level.Instance is only set after the level's
        /// constructor returns, so it is read here on use, not at construction.
        /// </summary>
        private Point Position = Point.Zero;

        public Card SelectedCard
        {
            get { return Level.Instance.Cards.Find(c => c.Coordinate == Position); }
        }

        public void Update(GameTime gameTime)
        {
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Left))
                Position.X--;
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Right))
                Position.X++;
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Up))
                Position.Y--;
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Down))
                Position.Y++;

            Position.X = MathHelper.Clamp(Position.X, 0, ColumnCnt - 1);
            Position.Y = MathHelper.Clamp(Position.Y, 0, Level.RowCnt - 1);
        }

        /// <summary>
        /// Draws a goldenrod frame around the selected card.
        /// </summary>
        public void Draw()
        {
            Rectangle r = SelectedCard.OriginalDrawRect;
            r.Inflate(BorderSize, BorderSize);
            Engine.Instance.SpriteBatch.Draw(Common.White1px, new Rectangle(r.X, r.Y, r.Width, BorderSize), Color.Goldenrod);
            Engine.Instance.SpriteBatch.Draw(Common.White1px, new Rectangle(r.X, r.Bottom - BorderSize, r.Width, BorderSize), Color.Goldenrod);
            Engine.Instance.SpriteBatch.Draw(Common.White1px, new Rectangle(r.X, r.Y, BorderSize, r.Height), Color.Goldenrod);
            Engine.Instance.SpriteBatch.Draw(Common.White1px, new Rectangle(r.Right - BorderSize, r.Y, BorderSize, r.Height), Color.Goldenrod);
        }
    }
}
