// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StbTrueTypeSharp;

namespace XNALib
{
    /// <summary>
    /// Makes SpriteFonts at run time: the characters ' ' to '~' of one TrueType font are rasterised
    /// with StbTrueTypeSharp into a single atlas (white glyphs, premultiplied alpha), and handed to
    /// MonoGame's public SpriteFont constructor. Other characters draw as '?'.
    /// </summary>
    internal static class FontBuilder
    {
        private const string FontFile = "Fonts/DejaVuSans.ttf";
        private const string SizeTable = "Fonts/sizes.txt";
        private const char FirstChar = ' ', LastChar = '~';
        private const int Padding = 1;

        private static StbTrueType.stbtt_fontinfo m_FontInfo;
        private static Dictionary<string, int> m_Sizes;

        public static SpriteFont Build(GraphicsDevice device, string name)
        {
            return Build(device, PixelHeightFor(name));
        }

        /// <summary>The height the size table gives for the name.</summary>
        private static int PixelHeightFor(string name)
        {
            if (m_Sizes == null)
            {
                Dictionary<string, int> sizes = new Dictionary<string, int>();
                string path = Path.Combine(Common.ContentFolder, SizeTable);
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    int split = line.LastIndexOfAny(new[] { ' ', '\t' });
                    sizes[line.Substring(0, split).Trim()] = int.Parse(line.Substring(split + 1), CultureInfo.InvariantCulture);
                }
                m_Sizes = sizes;
            }

            return m_Sizes[name];
        }

        private static unsafe SpriteFont Build(GraphicsDevice device, int pixelHeight)
        {
            if (m_FontInfo == null)
            {
                string path = Path.Combine(Common.ContentFolder, FontFile);
                m_FontInfo = StbTrueType.CreateFont(File.ReadAllBytes(path), 0);
            }
            StbTrueType.stbtt_fontinfo info = m_FontInfo;

            float scale = StbTrueType.stbtt_ScaleForPixelHeight(info, pixelHeight);
            int ascent, descent, lineGap;
            StbTrueType.stbtt_GetFontVMetrics(info, &ascent, &descent, &lineGap);
            int baseline = (int)Math.Round(ascent * scale);
            int lineSpacing = (int)Math.Ceiling((ascent - descent + lineGap) * scale);

            // Measure every glyph and place it on shelves in the atlas.
            int count = LastChar - FirstChar + 1;
            int[] x0s = new int[count], y0s = new int[count], widths = new int[count], heights = new int[count], advances = new int[count];
            Rectangle[] places = new Rectangle[count];
            int atlasWidth = pixelHeight > 48 ? 1024 : 512;
            int penX = Padding, penY = Padding, shelfHeight = 0;
            for (int i = 0; i < count; i++)
            {
                int c = FirstChar + i;
                int advance, lsb, x0, y0, x1, y1;
                StbTrueType.stbtt_GetCodepointHMetrics(info, c, &advance, &lsb);
                StbTrueType.stbtt_GetCodepointBitmapBox(info, c, scale, scale, &x0, &y0, &x1, &y1);
                x0s[i] = x0;
                y0s[i] = y0;
                widths[i] = Math.Max(0, x1 - x0);
                heights[i] = Math.Max(0, y1 - y0);
                advances[i] = (int)Math.Round(advance * scale);

                if (penX + widths[i] + Padding > atlasWidth)
                {
                    penX = Padding;
                    penY += shelfHeight + Padding;
                    shelfHeight = 0;
                }
                places[i] = new Rectangle(penX, penY, widths[i], heights[i]);
                penX += widths[i] + Padding;
                shelfHeight = Math.Max(shelfHeight, heights[i]);
            }
            int atlasHeight = penY + shelfHeight + Padding;

            // Rasterise the coverage of each glyph into one byte per pixel.
            byte[] coverage = new byte[atlasWidth * atlasHeight];
            fixed (byte* pixels = coverage)
            {
                for (int i = 0; i < count; i++)
                {
                    if (widths[i] == 0 || heights[i] == 0)
                        continue;
                    byte* output = pixels + places[i].Y * atlasWidth + places[i].X;
                    StbTrueType.stbtt_MakeCodepointBitmap(info, output, widths[i], heights[i], atlasWidth, scale, scale, FirstChar + i);
                }
            }

            // White glyphs with alpha = coverage, premultiplied, so every colour = alpha.
            Color[] data = new Color[coverage.Length];
            for (int i = 0; i < coverage.Length; i++)
            {
                byte a = coverage[i];
                data[i] = new Color(a, a, a, a);
            }
            Texture2D texture = new Texture2D(device, atlasWidth, atlasHeight, false, SurfaceFormat.Color);
            texture.SetData(data);

            List<Rectangle> glyphBounds = new List<Rectangle>(count);
            List<Rectangle> cropping = new List<Rectangle>(count);
            List<char> characters = new List<char>(count);
            List<Vector3> kerning = new List<Vector3>(count);
            for (int i = 0; i < count; i++)
            {
                glyphBounds.Add(places[i]);
                // The glyph is drawn y0 below the top of the line plus the baseline offset.
                cropping.Add(new Rectangle(0, baseline + y0s[i], widths[i], heights[i]));
                characters.Add((char)(FirstChar + i));
                // Left bearing, glyph width, right bearing; their sum is the advance.
                kerning.Add(new Vector3(x0s[i], widths[i], advances[i] - x0s[i] - widths[i]));
            }

            return new SpriteFont(texture, glyphBounds, cropping, characters, lineSpacing, 0f, kerning, '?');
        }
    }
}
