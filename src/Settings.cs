namespace JKTG
{
    using System.Xml.Linq;
    using System;
    using JKTG.Games.Runner;

    /// <summary>
    /// Settings for the Runner game
    /// </summary>
    public class RunnerSettings
    {
        /// <summary>
        /// Modifies all enemies speed
        /// </summary>
        public Single EnemyVelocityModifier;
        /// <summary>
        /// Does a new enemy fly's in after one is selected?
        /// </summary>
        public bool LockActiveEnemy;
        /// <summary>
        /// The spawn speed the enemies come in
        /// </summary>
        public Level.eSpawnSpeed SpawnSpeed = Level.eSpawnSpeed.Normal;
        /// <summary>
        /// Do we allow flyers to spawn as active enemies?
        /// </summary>
        public bool EnableFlyers = true;
    }

    /// <summary>
    /// Settings for the Car game
    /// </summary>
    public class CarSettings
    {
        /// <summary>
        /// Modifies the cars' current velocity
        /// </summary>
        public int CarVelocityModifier;
    }

    /// <summary>
    /// Settings for the Memory game
    /// </summary>
    public class MemorySettings
    {
        /// <summary>
        /// How smart do we want the other A.I. to be?
        /// </summary>
        public JKTG.Games.Memory.eAI AIType = JKTG.Games.Memory.eAI.Normal;

        /// <summary>
        /// How many rows are shown
        /// </summary>
        public Int32 RowCnt = 5;
        /// <summary>
        /// How many columns are shown
        /// </summary>
        public Int32 ColCnt = 7;
    }

    /// <summary>
    /// Settings for the Vocabulary game
    /// </summary>
    public class VocabularySettings
    {
        /// <summary>
        /// The mode of the Vocabulary game
        /// </summary>
        public JKTG.Games.Vocabulary.Level.eMode Mode = JKTG.Games.Vocabulary.Level.eMode.Type;
        /// <summary>
        /// Since we have a customized fontsize in the center of the Vocabulary Game we need to store this customization;
        /// </summary>
        public int CenterFontSize = 96;
        /// <summary>
        /// Clear the text box after each correct answer?
        /// </summary>
        public bool AutoClearInput = true;
        /// <summary>
        /// Recycle bad entries?
        /// </summary>
        public bool RecycleBadEntries;
        /// <summary>
        /// Work with Kana translations
        /// </summary>
        public bool TranslateKana = true;
        /// <summary>
        /// Accent or KanaVariant sensitive
        /// </summary>
        public bool CaseSensitive;
        /// <summary>
        /// Swap the center/answer with the settings/other available
        /// </summary>
        public bool AllowSwap = true;
        /// <summary>
        /// Show additional information under each entry?
        /// </summary>
        public bool ShowExtraInfo = true;
        /// <summary>
        /// Are their any spaces allowed in the answer or entry?
        /// </summary>
        public bool SpaceSensitive = true;
        /// <summary>
        /// The first selected extender for the PickEntry mode
        /// </summary>
        public string Extender1 = "masu";
        /// <summary>
        /// The second selected extender for the PickEntry mode
        /// </summary>
        public string Extender2 = "masu";
        /// <summary>
        /// Should we practice wrong entries?
        /// </summary>
        public bool PracticeBadWords;
    }

    /// <summary>
    /// This class stores all settings, for use with a game
    /// </summary>
    public class PlayerSettings
    {
        /// <summary>
        /// Runner game settings
        /// </summary>
        public RunnerSettings Runners;
        /// <summary>
        /// Car game settings
        /// </summary>
        public CarSettings Cars;
        /// <summary>
        /// Memory game settings
        /// </summary>
        public MemorySettings Memory;
        /// <summary>
        /// Vocabulary game settings
        /// </summary>
        public VocabularySettings Vocabulary;

        /// <summary>
        /// Main constructor, all settings are created and set to default
        /// </summary>
        public PlayerSettings()
        {
            // Reset guarantees all four settings groups are non-null before any load.
            Reset();
        }

        /// <summary>
        /// Create new instances and set default settings
        /// </summary>
        private void Reset()
        {
            Runners = new RunnerSettings();
            Cars = new CarSettings();
            Memory = new MemorySettings();
            Vocabulary = new VocabularySettings();
        }

        /// <summary>
        /// Load all settings from an XML node
        /// </summary>
        /// <param name="settingsMainNode">The node that contains the settings node</param>
        /// <returns>False when we failed to read a setting. Likely an empty/incompatible player.xml file</returns>
        public bool LoadFromNode(XElement settingsMainNode)
        {
            //Create new settings
            Reset();

            //And parse them from the file
            //If parsing failed it means the file is empty or corrupt. This catches any errors
            //so that we can continue to the end of this method
            try
            {
                //Runner settings
                XElement sNode = settingsMainNode.Element("Runner");
                // Any missing element makes .Value throw, and any malformed value makes Parse
                // throw. Both are handled by the catch below.
                Runners.EnemyVelocityModifier = float.Parse(sNode.Element("EnemyVelocityModifier").Value, System.Globalization.CultureInfo.InvariantCulture);
                // Enum parsing is case-sensitive. It matches the ToString names written by
                // SaveToNode.
                Runners.SpawnSpeed = (Level.eSpawnSpeed)Enum.Parse(typeof(Level.eSpawnSpeed), sNode.Element("SpawnSpeed").Value, false);
                Runners.EnableFlyers = bool.Parse(sNode.Element("EnableFlyers").Value);
                Runners.LockActiveEnemy = bool.Parse(sNode.Element("LockActiveEnemy").Value);

                //Cars settings
                sNode = settingsMainNode.Element("Cars");
                Cars.CarVelocityModifier = int.Parse(sNode.Element("CarVelocityModifier").Value);

                //Memory game's settings
                sNode = settingsMainNode.Element("Memory");
                Memory.AIType = (Games.Memory.eAI)Enum.Parse(typeof(Games.Memory.eAI), sNode.Element("AIType").Value, false);
                // Level uses its own RowCnt/ColCnt constants, not these stored values.
                Memory.RowCnt = int.Parse(sNode.Element("RowCnt").Value);
                Memory.ColCnt = int.Parse(sNode.Element("ColCnt").Value);

                //Vocabulary game's settings
                sNode = settingsMainNode.Element("Vocabulary");
                Vocabulary.Mode = (Games.Vocabulary.Level.eMode)Enum.Parse(typeof(Games.Vocabulary.Level.eMode), sNode.Element("Mode").Value, false);
                Vocabulary.CenterFontSize = int.Parse(sNode.Element("CenterFontSize").Value);
                Vocabulary.AutoClearInput = bool.Parse(sNode.Element("AutoClearInput").Value);
                Vocabulary.RecycleBadEntries = bool.Parse(sNode.Element("RecycleBadEntries").Value);
                Vocabulary.TranslateKana = bool.Parse(sNode.Element("TranslateKana").Value);
                Vocabulary.CaseSensitive = bool.Parse(sNode.Element("CaseSensitive").Value);
                Vocabulary.AllowSwap = bool.Parse(sNode.Element("AllowSwap").Value);
                Vocabulary.ShowExtraInfo = bool.Parse(sNode.Element("ShowExtraInfo").Value);
                Vocabulary.SpaceSensitive = bool.Parse(sNode.Element("SpaceSensitive").Value);
                Vocabulary.Extender1 = sNode.Element("Extender1").Value;
                Vocabulary.Extender2 = sNode.Element("Extender2").Value;
                Vocabulary.PracticeBadWords = bool.Parse(sNode.Element("PracticeBadWords").Value);

                // True is returned only when every setting was read.
                return true;
            }
            catch (Exception e)
            {
                // Reset drops any values read before the failure, so a partly read file never
                // mixes with defaults.
                Reset();
                XNALib.CrashLogger.Instance.Log(string.Format("Failed to load player settings. This might have been caused by a version upgrade. If not please report this error.{0}{1}",Environment.NewLine, e.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Save all settings to an XML node
        /// </summary>
        /// <param name="settingsMainNode">The node where all other nodes will be stored</param>
        public void SaveToNode(ref XElement settingsMainNode)
        {
            //Runner settings
            XElement runnersNode = new XElement("Runner",
            new XElement("EnemyVelocityModifier", Runners.EnemyVelocityModifier),
            new XElement("SpawnSpeed", Runners.SpawnSpeed.ToString()),
            new XElement("EnableFlyers", Runners.EnableFlyers),
            new XElement("LockActiveEnemy", Runners.LockActiveEnemy));
            // Nodes are appended, not replaced. Calling this twice on the same node duplicates
            // them, and LoadFromNode's Element() reads only the first.
            settingsMainNode.Add(runnersNode);

            //Cars settings
            XElement carsNode = new XElement("Cars",
            new XElement("CarVelocityModifier", Cars.CarVelocityModifier));
            settingsMainNode.Add(carsNode);

            //Memory game settings
            XElement memoryNode = new XElement("Memory",
            new XElement("AIType", Memory.AIType.ToString()),
            new XElement("RowCnt", Memory.RowCnt),
            new XElement("ColCnt", Memory.ColCnt));
            settingsMainNode.Add(memoryNode);

            //Vocabulary Game settings
            XElement vocabNode = new XElement("Vocabulary",
            new XElement("Mode", Vocabulary.Mode.ToString()),
            new XElement("CenterFontSize", Vocabulary.CenterFontSize),
            new XElement("AutoClearInput", Vocabulary.AutoClearInput),
            new XElement("RecycleBadEntries", Vocabulary.RecycleBadEntries),
            new XElement("TranslateKana", Vocabulary.TranslateKana),
            new XElement("CaseSensitive", Vocabulary.CaseSensitive),
            new XElement("AllowSwap", Vocabulary.AllowSwap),
            new XElement("ShowExtraInfo", Vocabulary.ShowExtraInfo),
            new XElement("SpaceSensitive", Vocabulary.SpaceSensitive),
            new XElement("Extender1", Vocabulary.Extender1),
            new XElement("Extender2", Vocabulary.Extender2),
             new XElement("PracticeBadWords", Vocabulary.PracticeBadWords));
            settingsMainNode.Add(vocabNode);
        }
    }
}
