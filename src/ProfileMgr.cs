/*
 * Loads every player profile found under Data/Profiles at construction and keeps them in
 * AllPlayers. SetActivePlayer makes one of them the current Player.Instance and records its file
 * name in the saved settings. New profiles are saved to disk before being listed.
 */
using System.Collections.Generic;
using System.IO;

namespace JKTG
{
    public class ProfileMgr
    {
        public const string ProfilesFolder = "Data/Profiles/";

        public static ProfileMgr Instance;
        public List<Player> AllPlayers = new List<Player>();

        public ProfileMgr()
        {
            DirectoryInfo d = new DirectoryInfo(ProfilesFolder);
            FileInfo[] files = d.GetFiles("*.xml", SearchOption.AllDirectories);
            foreach (FileInfo file in files)
            {
                // Passes the path below the profiles folder, so files in subfolders load from where
                // the search found them.
                AllPlayers.Add(Player.Load(Path.GetRelativePath(d.FullName, file.FullName)));
            }
        }

        public void SetActivePlayer(Player player)
        {
            // Switches the global player and saves settings at once, so the choice is still
            // recorded after a restart.
            Player.Instance = player;
            SettingsMgr.Instance.LastUsedProfileFilename = player.FileName;
            SettingsMgr.Instance.Save();
        }

        public void CreateNewPlayer(string name, char sex)
        {
            // The two-argument form never activates the new player.
            CreateNewPlayer(name, sex, false);
        }

        public void CreateNewPlayer(string name, char sex, bool setAsActive)
        {
            Player player = Player.CreateNew(name, sex);
            // Written to disk before it is listed, so if Save throws, AllPlayers stays unchanged.
            player.Save();
            AllPlayers.Add(player);
            if (setAsActive)
            {
                SetActivePlayer(player);
            }
        }
    }
}
