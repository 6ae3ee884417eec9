/*
 * Holds every katakana and hiragana glyph read from GlyphData.xml, keyed by romaji, along with the
 * glyph presets found on disk. It also keeps a Pool of glyphs that random picks are drawn from. A
 * preset fills the Pool by clearing and refilling the existing list, while the PoolAll methods
 * replace it with a new list. The constructor needs SettingsMgr.Instance for the glyph folder, and
 * presets exist only after LoadPresetsFromDisk has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using XNALib;

namespace JKTG
{
    public class GlyphMgr
    {
        public static GlyphMgr Instance;

        public Dictionary<string, Glyph> Katakana;
        public Dictionary<string, Glyph> Hiragana;
        public List<GlyphPreset> Presets = new List<GlyphPreset>();

        public List<Glyph> Pool;

        public GlyphMgr()
        {
            Katakana = new Dictionary<string, Glyph>();
            Hiragana = new Dictionary<string, Glyph>();

            // Load the lists from the xml file
            XDocument doc = XDocument.Load(SettingsMgr.Instance.GlyphFolder + "GlyphData.xml");
            // Each child of the Katakana and Hiragana sections needs romaji and texture
            // attributes. A missing attribute makes .Value throw, and a romaji repeated within one
            // section makes Dictionary.Add throw; either one aborts construction.
            XElement katakana = doc.Root.Element("Katakana");
            foreach (XElement glyphElement in katakana.Elements())
            {
                Katakana.Add(
                    glyphElement.Attribute("romaji").Value,
                    new Glyph(
                        eGlyphType.Katakana,
                        glyphElement.Attribute("texture").Value,
                        glyphElement.Attribute("romaji").Value,
                        new GlyphData(glyphElement)
                         )
                   );
            }
            XElement hiragana = doc.Root.Element("Hiragana");
            foreach (XElement glyphElement in hiragana.Elements())
            {
                Hiragana.Add(
                    glyphElement.Attribute("romaji").Value,
                    new Glyph(
                        eGlyphType.Hiragana,
                        glyphElement.Attribute("texture").Value,
                        glyphElement.Attribute("romaji").Value,
                        new GlyphData(glyphElement)
                         )
                   );
            }

            // The pool starts empty, so random picks from it need one of the loading methods to
            // run first.
            Pool = new List<Glyph>();
        }

        public void LoadPresetsFromDisk()
        {
            DirectoryInfo d = new DirectoryInfo("Data/Presets/");
            // Subfolders are searched too, so every .xml file anywhere under Data/Presets becomes
            // a preset.
            FileInfo[] files = d.GetFiles("*.xml", SearchOption.AllDirectories);
            // Cleared before refilling so that calling this again does not duplicate presets.
            Presets.Clear();
            foreach (FileInfo file in files)
            {
                Presets.Add(new GlyphPreset(file.FullName));
            }
        }

        public Glyph GetRandomKanaGlyph()
        {
            // The kana set is chosen first and the glyph second. So each set is picked half the
            // time regardless of how many glyphs it holds.
            if (Maths.RandomBool())
                return Katakana.Values.ElementAt(Maths.RandomNr(0, Katakana.Count - 1));
            else
                return Hiragana.Values.ElementAt(Maths.RandomNr(0, Hiragana.Count - 1));
        }

        public Glyph GetRandomGlyph(eGlyphType type)
        {
            switch (type)
            {
                case eGlyphType.Katakana:
                    return Katakana.Values.ElementAt(Maths.RandomNr(0, Katakana.Count - 1));
                case eGlyphType.Hiragana:
                    return Hiragana.Values.ElementAt(Maths.RandomNr(0, Hiragana.Count - 1));
                default:
                    // Only Katakana and Hiragana are handled; any other value throws.
                    throw new Exception();
            }
        }

        /// <summary>
        /// Finds the last used custom preset, or picks a random one
        /// </summary>
        public void LoadLastUsedCustomPreset()
        {
            // Presets are matched by name against the player's saved LastUsedPreset. When none
            // matches, a random preset from Presets is loaded instead.
            GlyphPreset glp = Presets.Find(p => p.Name == Player.Instance.LastUsedPreset);
            
            if (glp == null)
                LoadPreset(Presets.GetRandomItem());
            else
                LoadPreset(glp);
        }

        /// <summary>
        /// Loads a preset by its filename, which is unique
        /// </summary>
        public void LoadPresetByFileName(string fileName)
        {
            LoadPreset(Presets.Find(p => p.Filename == fileName));
        }

        public void LoadPreset(GlyphPreset preset)
        {
            // The list is emptied and refilled in place, so any holder of a reference to Pool sees
            // the new glyphs. The PoolAll methods below behave differently because they assign a
            // fresh list.
            this.Pool.Clear();
            foreach (Glyph kg in preset.GlyphsInPreset)
            {
                this.Pool.Add(kg);
            }
        }

        #region Pool
        public void PoolAllKatakana()
        {
            Pool = new List<Glyph>(Katakana.Values);
        }

        public void PoolAllHiragana()
        {
            Pool = new List<Glyph>(Hiragana.Values);
        }

        public void PoolAll()
        {
            // Katakana come first in the pool, then hiragana.
            Pool = new List<Glyph>(Katakana.Values);
            Pool.AddRange(Hiragana.Values);
        }
        #endregion

        public Glyph PoolGetRndGlyph()
        {
            return Pool[Maths.RandomNr(0, Pool.Count - 1)];
        }

    }
}
