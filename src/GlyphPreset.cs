/*
 * Builds a glyph preset from one XML file. The constructor reads the name and the IsCustom and
 * IsLocked flags from the Info element, then adds each Katakana and Hiragana child as a glyph
 * taken from GlyphMgr.Instance by its romaji attribute. GlyphMgr's tables must therefore be filled
 * before any preset is constructed.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Collections.Generic;

namespace JKTG
{
    public class GlyphPreset
    {
        //=====Properties=====

        public string Name;
        public string Filename;
        public bool IsCustom;
        public bool IsLocked;
        public bool ContainsKatakana { get; private set; }
        public bool ContainsHiragana { get; private set; }

        public List<Glyph> GlyphsInPreset = new List<Glyph>();

        public GlyphPreset(string path)
        {
            //Parse the xml file .
            XDocument xDoc = XDocument.Load(path);
            // The file name without its folder or extension.
            Filename = Path.GetFileNameWithoutExtension(path);
            Name = xDoc.Root.Element("Info").Element("Name").Value;
            // bool.Parse accepts only "true" or "false" text, in any case, and throws on anything
            // else.
            IsCustom = bool.Parse(xDoc.Root.Element("Info").Element("IsCustom").Value);
            IsLocked = bool.Parse(xDoc.Root.Element("Info").Element("IsLocked").Value);

            //==Katakana==
            //Check if any chars are defined.
            var katakanaElement = xDoc.Root.Element("Katakana");
            // Both sections must exist; an empty one only sets its flag to false. Katakana glyphs
            // are added before hiragana ones.
            if (katakanaElement.Elements().Count() > 0)
            {
                ContainsKatakana = true;
                //Add defined chars to preset.
                foreach (var kanaElement in katakanaElement.Elements())
                    GlyphsInPreset.Add(GlyphMgr.Instance.Katakana[kanaElement.Attribute("romaji").Value]);
            }
            else
                ContainsKatakana = false;


            //==Hiragana==
            //Check if any chars are defined
            var hiraganaElement = xDoc.Root.Element("Hiragana");
            if (hiraganaElement.Elements().Count() > 0)
            {
                ContainsHiragana = true;
                //Add defined chars to preset
                foreach (var kanaElement in hiraganaElement.Elements())
                    GlyphsInPreset.Add(GlyphMgr.Instance.Hiragana[kanaElement.Attribute("romaji").Value]);
            }
            else
                ContainsHiragana = false;

            
        }
    }
}
