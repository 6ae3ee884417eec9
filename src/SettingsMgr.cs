/*
 * Application settings with built-in defaults, read from Settings.xml under a root/Settings
 * element and written back by Save. The static Instance is created when the class is first
 * initialized. Its constructor loads the file when it exists; otherwise it writes the defaults
 * out, so the file exists from then on. Both Load and Save swallow every exception.
 */
using XNALib;
using System.Xml.Linq;
using System.IO;

namespace JKTG
{
    public class SettingsMgr
    {
        /// <summary>
        /// Inside this class the name Path means this file path, so members of System.IO.Path would
        /// need full qualification.
        /// </summary>
        const string Path = "Settings.xml";

        public string GlyphFolder = "Data/Glyphs/";
        public bool IsFirstRun = true;
        public bool MusicIsEnabled = true;
        public Size Resolution = new Size(1280, 800);
        public bool IsFullScreen = true;
        public bool ScaleToResolution = true;
        public string LastUsedProfileFilename = string.Empty;

        /// <summary>
        /// Field initializers run before this body, so any value Load fails to read keeps its
        /// default.
        /// </summary>
        public SettingsMgr()
        {
            if (File.Exists(Path))
            {
                this.Load();
            }
            else
            {
                this.Save();
            }
        }

        public static SettingsMgr Instance = new SettingsMgr();

        public void Save()
        {
            try
            {
                XDocument doc = new XDocument(
                    new XDeclaration("1.0", "UTF-8", "yes"),
                    new XElement("root"));
                XElement settings = new XElement("Settings");
                doc.Root.Add(settings);
                settings.Add(new XElement("IsFullScreen", IsFullScreen.ToString()));
                settings.Add(new XElement("Resolution", Resolution.ToStringForSaving()));
                settings.Add(new XElement("GlyphFolder", GlyphFolder));
                settings.Add(new XElement("IsFirstRun", IsFirstRun.ToString()));
                settings.Add(new XElement("MusicIsEnabled", MusicIsEnabled.ToString()));
                // Passing the bool directly stores "true" or "false", while the other flags store
                // "True" or "False" from ToString; bool.Parse reads both forms.
                settings.Add(new XElement("ScaleToResolution", ScaleToResolution));
                settings.Add(new XElement("LastUsedProfileFilename", LastUsedProfileFilename));

                doc.Save(Path);
            }
            catch
            {
                // Ignore.
            }
        }

        public void Load()
        {
            try
            {
                XDocument doc = XDocument.Load(Path);
                XElement settings = doc.Root.Element("Settings");
                // Values are read in order, so one missing or malformed entry throws and stops the
                // rest. Fields read before it take the file's values, and later ones keep their
                // current values.
                this.IsFullScreen = bool.Parse(
                    settings.SelectChildElement("IsFullScreen").Value);
                this.Resolution = Size.Str2Size(
                    settings.SelectChildElement("Resolution").Value);
                this.GlyphFolder = 
                    settings.Element("GlyphFolder").Value;
                this.IsFirstRun =
                    bool.Parse(settings.Element("IsFirstRun").Value);
                this.MusicIsEnabled =
                    bool.Parse(settings.Element("MusicIsEnabled").Value);
                this.ScaleToResolution =
                    bool.Parse(settings.Element("ScaleToResolution").Value);
                this.LastUsedProfileFilename = 
                    settings.Element("LastUsedProfileFilename").Value;
            }
            catch
            {
                // Ignore.
            }
        }
    }
}
