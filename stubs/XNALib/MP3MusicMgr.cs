// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace XNALib
{
    /// <summary>
    /// Background music: one song at a time, looped, read from Content/Music/&lt;name&gt;.wav.
    /// </summary>
    public class MP3MusicMgr
    {
        public static readonly MP3MusicMgr Instance = new MP3MusicMgr();

        private readonly Dictionary<string, SoundEffect> Songs = new Dictionary<string, SoundEffect>();
        private SoundEffectInstance Playing;
        private string PlayingName;
        private string WantedName;
        private bool m_EnableMusic = true;

        private MP3MusicMgr()
        {
        }

        /// <summary>
        /// When false no music plays: what plays stops, and PlayMusic only remembers the song, which
        /// starts when music is enabled again.
        /// </summary>
        public bool EnableMusic
        {
            get { return m_EnableMusic; }
            set
            {
                m_EnableMusic = value;
                if (!value)
                    StopPlaying();
                else if (WantedName != null)
                    PlayMusic(WantedName);
            }
        }

        /// <summary>
        /// Stops the current song and loops this one. A song that is already playing just goes on.
        /// </summary>
        public void PlayMusic(string name)
        {
            WantedName = name;
            if (!m_EnableMusic)
                return;
            if (Playing != null && PlayingName == name && Playing.State == SoundState.Playing)
                return;

            StopPlaying();
            SoundEffect song;
            if (!Songs.TryGetValue(name, out song) || song.IsDisposed)
            {
                song = SoundEffect.FromFile(Common.FindContentFile("Music/" + name, ".wav"));
                Songs[name] = song;
            }
            Playing = song.CreateInstance();
            Playing.IsLooped = true;
            Playing.Play();
            PlayingName = name;
        }

        /// <summary>Stops the music until the next PlayMusic.</summary>
        public void StopMusic()
        {
            WantedName = null;
            StopPlaying();
        }

        private void StopPlaying()
        {
            if (Playing != null)
            {
                Playing.Stop();
                Playing.Dispose();
                Playing = null;
            }
            PlayingName = null;
        }
    }
}
