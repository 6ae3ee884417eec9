// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace XNALib
{
    /// <summary>
    /// Sound effects by number: AddSound loads Content/&lt;name&gt;.wav under an id, PlaySound plays
    /// it. MonoGame keeps a pool of voices, so the same sound may play several times at once.
    /// </summary>
    public class AudioMgrPooled
    {
        private readonly Dictionary<int, SoundEffect> Sounds = new Dictionary<int, SoundEffect>();
        private static readonly Dictionary<string, SoundEffect> Loaded = new Dictionary<string, SoundEffect>();

        /// <summary>Loads Content/&lt;contentName&gt;.wav (once per name) and files it under the id.</summary>
        public void AddSound(int id, string contentName)
        {
            SoundEffect effect;
            if (!Loaded.TryGetValue(contentName, out effect) || effect.IsDisposed)
            {
                effect = SoundEffect.FromFile(Common.FindContentFile(contentName, ".wav"));
                Loaded[contentName] = effect;
            }
            Sounds[id] = effect;
        }

        /// <summary>Plays the sound filed under the id; an unknown id (or -1, none) plays nothing.</summary>
        public void PlaySound(int id)
        {
            SoundEffect effect;
            if (!Sounds.TryGetValue(id, out effect) || effect.IsDisposed)
                return;
            effect.Play();
        }
    }
}
