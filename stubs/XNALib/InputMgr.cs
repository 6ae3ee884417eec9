// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALib
{
    /// <summary>
    /// Keyboard and mouse input. The game hands it MonoGame's states once per frame through Update;
    /// screens then ask what was pressed in that frame.
    /// </summary>
    public class InputMgr
    {
        /// <summary>The input every screen reads; a screen may replace it with a new one.</summary>
        public static InputMgr Instance = new InputMgr();

        private readonly KeyboardHelper m_Keyboard;
        private Mouse2 m_Mouse;

        /// <summary>The last mouse state handed to Update, kept even while there is no Mouse.</summary>
        internal MouseState LastMouseState { get; private set; }

        /// <summary>
        /// A new manager continues from the current one's last states, so a key or button that is
        /// still held from before does not count as pressed again.
        /// </summary>
        public InputMgr()
        {
            KeyboardState keyboard = new KeyboardState();
            if (Instance != null)
            {
                keyboard = Instance.m_Keyboard.CurrentState;
                LastMouseState = Instance.LastMouseState;
            }
            m_Keyboard = new KeyboardHelper(keyboard);
        }

        public KeyboardHelper Keyboard
        {
            get { return m_Keyboard; }
        }

        /// <summary>The mouse and its cursor, or null when the screen has no mouse.</summary>
        public Mouse2 Mouse
        {
            get { return m_Mouse; }
            set { m_Mouse = value; }
        }

        /// <summary>Takes this frame's keyboard and mouse states; call once per frame before the screens update.</summary>
        public void Update(KeyboardState keyboardState, MouseState mouseState)
        {
            m_Keyboard.Update(keyboardState);
            LastMouseState = mouseState;
            if (m_Mouse != null)
                m_Mouse.SetState(mouseState);
        }

        /// <summary>Draws the cursor, if there is a mouse.</summary>
        public void DrawMouse(SpriteBatch spriteBatch)
        {
            if (m_Mouse != null)
                m_Mouse.Draw(spriteBatch);
        }

        /// <summary>
        /// The text a key types, on a US layout: letters in lower case, or upper case while Shift is
        /// held; digits and punctuation (Shift giving their upper symbols); the number pad; space.
        /// Keys that type nothing (Enter, Shift, F1, arrows...) give an empty string.
        /// </summary>
        public static string KeyToString(Keys key)
        {
            bool shift = Instance != null && Instance.m_Keyboard.ShiftIsDown;

            if (key >= Keys.A && key <= Keys.Z)
            {
                string letter = key.ToString();
                return shift ? letter : letter.ToLowerInvariant();
            }
            if (key >= Keys.D0 && key <= Keys.D9)
            {
                int digit = key - Keys.D0;
                return shift ? ")!@#$%^&*(".Substring(digit, 1) : digit.ToString();
            }
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return (key - Keys.NumPad0).ToString();

            switch (key)
            {
                case Keys.Space: return " ";
                case Keys.OemMinus: return shift ? "_" : "-";
                case Keys.OemPlus: return shift ? "+" : "=";
                case Keys.OemComma: return shift ? "<" : ",";
                case Keys.OemPeriod: return shift ? ">" : ".";
                case Keys.OemQuestion: return shift ? "?" : "/";
                case Keys.OemSemicolon: return shift ? ":" : ";";
                case Keys.OemQuotes: return shift ? "\"" : "'";
                case Keys.OemOpenBrackets: return shift ? "{" : "[";
                case Keys.OemCloseBrackets: return shift ? "}" : "]";
                case Keys.OemPipe: return shift ? "|" : "\\";
                case Keys.OemBackslash: return shift ? "|" : "\\";
                case Keys.OemTilde: return shift ? "~" : "`";
                case Keys.Decimal: return ".";
                case Keys.Add: return "+";
                case Keys.Subtract: return "-";
                case Keys.Multiply: return "*";
                case Keys.Divide: return "/";
                default: return string.Empty;
            }
        }
    }
}
