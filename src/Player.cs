/*
 * Holds the current player profile (name, sex, study points, last preset, per-game levels and
 * settings) and reads and writes it as XML under Data/Profiles/. Setting FileName also derives the
 * save path, and setting StudyPoints rebuilds two display strings. Load and Save use the same
 * PlayerData, Games and Settings element layout.
 */
using System;
using System.Xml.Linq;
using XNALib;
using System.Text;

namespace JKTG
{
    public class Player
    {
        private const string StudyPointsSBPrefix = "Study Points: ";
        private const string StudyPointsShortSBPrefix = "SP: ";

        /// <summary>
        /// Shared profile, built by the private constructor with no file name, so Save on it does
        /// nothing until FileName is set or another profile is assigned.
        /// </summary>
        public static Player Instance = new Player() ;

        public char Sex;
        public StringBuilder Name;
        public StringBuilder StudyPointsSB = new StringBuilder();
        public StringBuilder StudyPointsShortSB = new StringBuilder();

        private string m_FileName;
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;
                // Example: "abc.xml" gives the path "Data/Profiles/abc.xml".
                Path = string.Format(@"{0}{1}", "Data/Profiles/", FileName);
            }
        }

        private int m_StudyPoints;
        public int StudyPoints
        {
            get
            {
                return m_StudyPoints;
            }
            set
            {
                // Both builders are cleared and refilled on every set, so 7 points read "Study
                // Points: 7" and "SP: 7".
                m_StudyPoints = value;
                
                StudyPointsSB.Clear();
                StudyPointsSB.Append(StudyPointsSBPrefix);
                StudyPointsSB.Append(value);

                StudyPointsShortSB.Clear();
                StudyPointsShortSB.Append(StudyPointsShortSBPrefix);
                StudyPointsShortSB.Append(value);
            }
        }

        public string LastUsedPreset = string.Empty;

        private string Path;

        public PlayerSettings Settings = new PlayerSettings();

        public int MemoryLevel;
        public int MultiCarLevel;

        private Player()
        {
        }

        /// <summary>
        /// New profiles start with 10 study points and a file name built from the name made safe
        /// for the file system, plus .xml.
        /// </summary>
        public static Player CreateNew(string name, char sex)
        {
            Player p = new Player()
            {
                Name = new StringBuilder(name),
                StudyPoints = 10,
                Sex = sex,
                FileName = string.Format("{0}.xml", IO2.MakeSafeFilename(name))
            };
            return p;
        }

        public static Player Load(string filename)
        {
            // FileName is set first so that Path is ready if the settings check below calls Save.
            Player p = new Player() { FileName = filename};

            XDocument xml = XDocument.Load(string.Format(@"{0}{1}", "Data/Profiles/", filename));

            XElement xmlPlayerData = xml.Root.Element("PlayerData");
            p.Name = new StringBuilder(xmlPlayerData.Element("Name").Value);
            p.StudyPoints = int.Parse(xmlPlayerData.Element("SP").Value);
            p.Sex = char.Parse(xmlPlayerData.Element("Sex").Value);
            p.LastUsedPreset = xmlPlayerData.Element("LastUsedPreset").Value;

            XElement xmlGames = xml.Root.Element("Games");

            p.MemoryLevel = int.Parse(xmlGames.Element("Memory").Element("Level").Value);
            p.MultiCarLevel = int.Parse(xmlGames.Element("MultiCar").Element("Level").Value);

            // When LoadFromNode returns false, the file is rewritten immediately in the current
            // layout.
            if (!p.Settings.LoadFromNode(xml.Root.Element("Settings"))) {
                // an update has occured... save to get a full valid profile.
                p.Save();
            }

            return p;
        }

        public void Save()
        {
            // Without a chosen profile there is no file to save to.
            if (Path == null)
                return;

            XDocument xml = new XDocument(
                new XDeclaration("1.0", "UTF-8", "yes"),
                    new XElement("Profile"));

            XElement xmlPlayerData = new XElement("PlayerData");
            xmlPlayerData.Add(new XElement("Name", Name));
            xmlPlayerData.Add(new XElement("SP", StudyPoints));
            xmlPlayerData.Add(new XElement("Sex", Sex));
            xmlPlayerData.Add(new XElement("LastUsedPreset", LastUsedPreset));
            xml.Root.Add(xmlPlayerData);

            XElement xmlGames = new XElement("Games");
            XElement xmlMemory = new XElement("Memory");
            xmlMemory.Add(new XElement("Level", MemoryLevel));
            xmlGames.Add(xmlMemory);
            XElement xmlMultiCar = new XElement("MultiCar");
            xmlMultiCar.Add(new XElement("Level", MultiCarLevel));
            xmlGames.Add(xmlMultiCar);
            xml.Root.Add(xmlGames);

            XElement xmlSettings = new XElement("Settings");
            // PlayerSettings fills the Settings node, which LoadFromNode reads back on the next
            // load.
            Settings.SaveToNode(ref xmlSettings);
            xml.Root.Add(xmlSettings);

            xml.Save(Path);
        }

        public void SaveFirstTime()
        {
            // Rebuilds the file name from the current Name, so renaming the player before this
            // call changes which file is written.
            FileName = string.Format("{0}.xml", IO2.MakeSafeFilename(Name.ToString()));
            Save();
        }
    }
}
