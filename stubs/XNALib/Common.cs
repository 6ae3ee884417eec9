// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALib.Controls;

namespace XNALib
{
    /// <summary>
    /// Content loading and shared drawing helpers. Textures and fonts are loaded once and cached
    /// by name; the GraphicsDevice is taken from ControlMgr.Instance.SpriteBatch.
    /// </summary>
    public static class Common
    {
        /// <summary>A string with tall and low letters, measured for a font's full line height.</summary>
        public const string MeasureString = "Ag|jQ";

        /// <summary>A place no sprite is ever drawn at; marks a location that is not set yet.</summary>
        public static readonly Vector2 InvalidVector2 = new Vector2(-100000, -100000);

        private static readonly Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();
        private static readonly Dictionary<string, SpriteFont> Fonts = new Dictionary<string, SpriteFont>();
        private static Texture2D m_White1px, m_White1px50Trans;

        internal static GraphicsDevice GraphicsDevice
        {
            get
            {
                SpriteBatch sb = ControlMgr.Instance.SpriteBatch;
                if (sb == null)
                    throw new InvalidOperationException("Set XNALib.Controls.ControlMgr.Instance.SpriteBatch before loading content.");
                return sb.GraphicsDevice;
            }
        }

        internal static string ContentFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Content"); }
        }

        /// <summary>A 1x1 opaque white texture, to be stretched and tinted.</summary>
        public static Texture2D White1px
        {
            get
            {
                if (m_White1px == null || m_White1px.IsDisposed)
                    m_White1px = MakePixel(Color.White);
                return m_White1px;
            }
        }

        /// <summary>A 1x1 half transparent white texture, to be stretched and tinted.</summary>
        public static Texture2D White1px50Trans
        {
            get
            {
                if (m_White1px50Trans == null || m_White1px50Trans.IsDisposed)
                    m_White1px50Trans = MakePixel(Color.White * 0.5f);
                return m_White1px50Trans;
            }
        }

        private static Texture2D MakePixel(Color color)
        {
            Texture2D tex = new Texture2D(GraphicsDevice, 1, 1);
            tex.SetData(new[] { color });
            return tex;
        }

        /// <summary>
        /// Loads Content/&lt;name&gt;.png (alpha premultiplied, as SpriteBatch's default blending
        /// expects). Cached by name.
        /// </summary>
        public static Texture2D str2Tex(string name)
        {
            Texture2D tex;
            if (Textures.TryGetValue(name, out tex) && !tex.IsDisposed)
                return tex;

            string path = FindContentFile(name, ".png");
            using (FileStream stream = File.OpenRead(path))
            {
                tex = Texture2D.FromStream(GraphicsDevice, stream, DefaultColorProcessors.PremultiplyAlpha);
            }
            Textures[name] = tex;
            return tex;
        }

        /// <summary>
        /// Builds the font of this name from Content/Fonts/DejaVuSans.ttf at the pixel height that
        /// Content/Fonts/sizes.txt gives for it. Cached by name.
        /// </summary>
        public static SpriteFont str2Font(string name)
        {
            SpriteFont font;
            if (Fonts.TryGetValue(name, out font) && !font.Texture.IsDisposed)
                return font;

            font = FontBuilder.Build(GraphicsDevice, name);
            Fonts[name] = font;
            return font;
        }

        /// <summary>
        /// Where to draw the text so it is centred horizontally across the given width, at height y.
        /// </summary>
        public static Vector2 CenterStringX(SpriteFont font, string text, int width, int y)
        {
            return new Vector2((int)((width - font.MeasureString(text).X) / 2f), y);
        }

        /// <summary>
        /// The path of Content/&lt;name&gt;&lt;extension&gt; in the game's folder.
        /// </summary>
        internal static string FindContentFile(string name, string extension)
        {
            return Path.Combine(ContentFolder, name + extension);
        }
    }
}
