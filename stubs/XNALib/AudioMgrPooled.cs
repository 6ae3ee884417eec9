// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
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
        private bool AudioFailureLogged;

        /// <summary>Loads Content/&lt;contentName&gt;.wav (once per name) and files it under the id.</summary>
        public void AddSound(int id, string contentName)
        {
            SoundEffect effect;
            if (!Loaded.TryGetValue(contentName, out effect) || effect.IsDisposed)
            {
                string path = Common.FindContentFile(contentName, ".wav");
                try
                {
                    effect = SoundEffect.FromFile(path);
                }
                catch (NoAudioHardwareException e)
                {
                    LogAudioFailure(e);
                    return;
                }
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
            try
            {
                effect.Play();
            }
            catch (NoAudioHardwareException e)
            {
                LogAudioFailure(e);
            }
            catch (InstancePlayLimitException)
            {
                // Every voice is busy; this one sound is skipped.
            }
        }

        private void LogAudioFailure(Exception e)
        {
            if (AudioFailureLogged)
                return;
            AudioFailureLogged = true;
            CrashLogger.Instance.Log("No audio output; sounds stay silent. " + e.Message);
        }
    }
}
