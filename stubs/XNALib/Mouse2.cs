// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALib
{
    /// <summary>
    /// The mouse with its cursor. Its state is fed by InputMgr.Update once per frame; button
    /// presses are edges between that frame and the one before.
    /// </summary>
    public class Mouse2
    {
        /// <summary>
        /// Back buffer size divided by the game's native size; Location is the raw position divided
        /// by it, so it is always in native coordinates.
        /// </summary>
        public static Vector2 Scale = Vector2.One;

        /// <summary>How long the mouse must rest before an auto-hiding cursor disappears.</summary>
        private static readonly TimeSpan AutoHideDelay = TimeSpan.FromSeconds(2);

        private readonly Texture2D Texture;
        private MouseState PreviousState;
        private bool MovedSinceUpdate = true;
        private TimeSpan LastActivity;
        private bool IsHidden;

        /// <summary>This frame's raw state.</summary>
        public MouseState CurrentState { get; private set; }

        /// <summary>When true the cursor is not drawn after the mouse rested for 2 seconds.</summary>
        public bool AutoHide;

        /// <summary>When true the cursor's centre, not its top-left corner, sits on the mouse position.</summary>
        public bool DrawCursorByCenter;

        /// <summary>The cursor's tint.</summary>
        public Color DrawColor = Color.White;

        public Mouse2(string cursorTextureName)
        {
            Texture = Common.str2Tex(cursorTextureName);
            MouseState start = InputMgr.Instance != null ? InputMgr.Instance.LastMouseState : new MouseState();
            CurrentState = PreviousState = start;
        }

        /// <summary>The position in native coordinates.</summary>
        public Vector2 Location
        {
            get { return new Vector2(CurrentState.X / Scale.X, CurrentState.Y / Scale.Y); }
        }

        /// <summary>True when the left button went down this frame.</summary>
        public bool LeftButtonIsPressed
        {
            get { return CurrentState.LeftButton == ButtonState.Pressed && PreviousState.LeftButton == ButtonState.Released; }
        }

        /// <summary>True when the right button went down this frame.</summary>
        public bool RightButtonIsPressed
        {
            get { return CurrentState.RightButton == ButtonState.Pressed && PreviousState.RightButton == ButtonState.Released; }
        }

        /// <summary>True while the left button is held.</summary>
        public bool LeftButtonIsDown
        {
            get { return CurrentState.LeftButton == ButtonState.Pressed; }
        }

        /// <summary>Takes this frame's state (called by InputMgr.Update).</summary>
        internal void SetState(MouseState newState)
        {
            PreviousState = CurrentState;
            CurrentState = newState;
            if (newState.X != PreviousState.X || newState.Y != PreviousState.Y ||
                newState.LeftButton != PreviousState.LeftButton || newState.RightButton != PreviousState.RightButton)
                MovedSinceUpdate = true;
        }

        /// <summary>
        /// Time-based work: hides an auto-hiding cursor that rested long enough. It works from the
        /// total game time, so calling it more than once in a frame changes nothing.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (MovedSinceUpdate)
            {
                LastActivity = gameTime.TotalGameTime;
                MovedSinceUpdate = false;
            }
            IsHidden = AutoHide && gameTime.TotalGameTime - LastActivity >= AutoHideDelay;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsHidden)
                return;
            Vector2 position = Location;
            if (DrawCursorByCenter)
                position -= new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            spriteBatch.Draw(Texture, position, DrawColor);
        }
    }
}
