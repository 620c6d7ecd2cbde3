/*
 * Keeps one Channel per source name and plays clips on them. Each channel is an AudioSource added
 * to this object the first time its name is asked for. A channel's heard volume is its own clip
 * volume times the music or sound effects setting, so changing either setting rescales every
 * channel that is not fading. One-shot effects share one channel. A fade-out runs as a coroutine
 * on its channel; Play and Stop cancel it first, and while it runs it blocks volume updates and a
 * second fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Resource
{
    /// <summary>
    /// Plays music and sound effects on named AudioSources of its object. A clip is loaded from
    /// Resources (clipsPath/clip name) when it is there; otherwise it plays by name only. Every play
    /// and stop is logged.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        /// <summary>
        /// One named source: the clip it plays, that clip's own volume and whether it is music.
        /// </summary>
        private class Channel
        {
            /// <summary>
            /// Made once by GetChannel and never replaced; the other fields describe what was last
            /// played on it.
            /// </summary>
            public AudioSource Source;
            /// <summary>
            /// Null when nothing plays: Play sets it and Stop clears it, and Stop and FadeOut do
            /// nothing while it is null.
            /// </summary>
            public string ClipName;
            /// <summary>
            /// The clip's own volume before the setting is applied, e.g. 0.5 with sound effects at
            /// 0.8 gives a source volume of 0.4.
            /// </summary>
            public float Volume = 1f;
            /// <summary>
            /// Chooses which setting scales Volume; only PlayMusic sets it true.
            /// </summary>
            public bool IsMusic;
            /// <summary>
            /// Non-null while ProcessFadeOut runs on this channel.
            /// </summary>
            public Coroutine Fade;
        }

        /// <summary>
        /// Also an ordinary channel key, so PlaySoundEffect or Stop with this name use the one-shot
        /// source.
        /// </summary>
        private const string OneShotSourceName = "SoundEffects";

        [SerializeField]
        private string clipsPath = "Audio";

        private float musicVolume = 1f;
        private float soundEffectsVolume = 1f;
        /// <summary>
        /// Copied onto each new source, so channels made after Mute(true) start muted too.
        /// </summary>
        private bool muted;
        /// <summary>
        /// Keyed by source name; entries are never removed.
        /// </summary>
        private Dictionary<string, Channel> channels = new Dictionary<string, Channel>();

        #region Properties
        public float MusicVolume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = value;
                UpdateVolumes();
            }
        }

        public float SoundEffectsVolume
        {
            get { return soundEffectsVolume; }
            set
            {
                soundEffectsVolume = value;
                UpdateVolumes();
            }
        }
        #endregion

        public void Initialize(float aMusicVolume, float aSoundEffectsVolume)
        {
            // The field is set directly, and the property below then rescales all channels once
            // with both new values.
            musicVolume = aMusicVolume;
            SoundEffectsVolume = aSoundEffectsVolume;
        }

        /// <summary>
        /// Loops the clip on the source; a clip already playing there goes on undisturbed.
        /// </summary>
        public void PlayMusic(string aClipName, string aSourceName)
        {
            Channel channel = GetChannel(aSourceName);
            // A fading channel restarts even with the same clip, so calling PlayMusic again
            // cancels a fade-out and plays from the start at full music volume.
            if (channel.ClipName != aClipName || channel.Fade != null)
            {
                Play(aSourceName, channel, aClipName, 1f, true, true);
            }
        }

        /// <summary>
        /// With aRestart false a source already playing this clip is left as it is.
        /// </summary>
        public void PlaySoundEffect(string aSourceName, string aClipName, float aVolume, bool aLoop, bool aRestart)
        {
            Channel channel = GetChannel(aSourceName);
            // ClipName stays set after a non-looping clip ends, so with aRestart false the same
            // name is not replayed until Stop clears it.
            if (aRestart || channel.ClipName != aClipName)
            {
                Play(aSourceName, channel, aClipName, aVolume, aLoop, false);
            }
        }

        public void PlaySoundEffectOneShot(string aClipName, float aVolume = 1f)
        {
            // LoadClip gives null for an empty name or a missing resource, and PlayOneShot then
            // only logs.
            PlayOneShot(LoadClip(aClipName), aClipName, aVolume);
        }

        public void PlaySoundEffectOneShot(AudioClip aClip, float aVolume)
        {
            PlayOneShot(aClip, aClip != null ? aClip.name : null, aVolume);
        }

        public void Stop(string aSourceName)
        {
            Channel channel;
            // Unknown names and channels already stopped are ignored, so repeated calls log once.
            if (channels.TryGetValue(aSourceName, out channel) && channel.ClipName != null)
            {
                // Cancelling the fade keeps its coroutine from later lowering or stopping whatever
                // plays on this source next.
                StopFade(channel);
                channel.Source.Stop();
                Debug.Log("[AudioManager] " + aSourceName + " stops " + channel.ClipName);
                channel.ClipName = null;
            }
        }

        /// <summary>
        /// Lowers the source to silence over aDuration seconds, then stops it.
        /// </summary>
        public void FadeOut(string aSourceName, float aDuration)
        {
            Channel channel;
            // A second FadeOut during a fade is ignored rather than restarting from the lowered
            // volume.
            if (channels.TryGetValue(aSourceName, out channel) && channel.ClipName != null && channel.Fade == null)
            {
                Debug.Log("[AudioManager] " + aSourceName + " fades out " + channel.ClipName);
                channel.Fade = StartCoroutine(ProcessFadeOut(aSourceName, channel, aDuration));
            }
        }

        public void Mute(bool aMute)
        {
            muted = aMute;
            foreach (Channel channel in channels.Values)
            {
                channel.Source.mute = aMute;
            }
            Debug.Log("[AudioManager] " + (aMute ? "Muted" : "Unmuted"));
        }

        private void Play(string aSourceName, Channel aChannel, string aClipName, float aVolume, bool aLoop, bool aIsMusic)
        {
            // A fade left running would keep lowering the new clip and then stop it.
            StopFade(aChannel);
            aChannel.ClipName = aClipName;
            aChannel.Volume = aVolume;
            aChannel.IsMusic = aIsMusic;
            // When the resource is missing the source gets no clip, but ClipName is still recorded
            // and logged.
            aChannel.Source.clip = LoadClip(aClipName);
            aChannel.Source.loop = aLoop;
            // E.g. music at 0.6 with aVolume 1 gives 0.6.
            aChannel.Source.volume = aVolume * (aIsMusic ? musicVolume : soundEffectsVolume);
            aChannel.Source.Play();
            Debug.Log("[AudioManager] " + aSourceName + " plays " + aClipName + (aLoop ? " (loop)" : ""));
        }

        private void PlayOneShot(AudioClip aClip, string aClipName, float aVolume)
        {
            if (aClip != null)
            {
                GetChannel(OneShotSourceName).Source.PlayOneShot(aClip, aVolume);
            }
            Debug.Log("[AudioManager] " + OneShotSourceName + " plays " + (aClipName != null ? aClipName : "no clip"));
        }

        private Channel GetChannel(string aSourceName)
        {
            Channel channel;
            if (!channels.TryGetValue(aSourceName, out channel))
            {
                channel = new Channel();
                channel.Source = gameObject.AddComponent<AudioSource>();
                channel.Source.mute = muted;
                // A placeholder level; Play sets the scaled volume before anything sounds.
                channel.Source.volume = soundEffectsVolume;
                channels[aSourceName] = channel;
            }
            return channel;
        }

        private AudioClip LoadClip(string aClipName)
        {
            return string.IsNullOrEmpty(aClipName) ? null : Resources.Load<AudioClip>(clipsPath + "/" + aClipName);
        }

        private void UpdateVolumes()
        {
            Debug.Log("[AudioManager] Volumes: music " + musicVolume + ", sound effects " + soundEffectsVolume);
            foreach (Channel channel in channels.Values)
            {
                // Fading channels are skipped so a settings change does not push a fade back up;
                // they stop at its end anyway.
                if (channel.Fade == null)
                {
                    channel.Source.volume = channel.Volume * (channel.IsMusic ? musicVolume : soundEffectsVolume);
                }
            }
        }

        private void StopFade(Channel aChannel)
        {
            if (aChannel.Fade != null)
            {
                StopCoroutine(aChannel.Fade);
                aChannel.Fade = null;
            }
        }

        private IEnumerator ProcessFadeOut(string aSourceName, Channel aChannel, float aDuration)
        {
            // The current source volume already includes the setting, so the fade starts from what
            // is heard.
            float startVolume = aChannel.Source.volume;
            // Linear over elapsed time: with aDuration 2 from 0.8, the volume is about 0.4 after
            // one second.
            for (float time = 0f; time < aDuration; time += Time.deltaTime)
            {
                aChannel.Source.volume = Mathf.Lerp(startVolume, 0f, time / aDuration);
                yield return null;
            }
            // Cleared before Stop so Stop's StopFade does not try to stop this coroutine from
            // inside itself.
            aChannel.Fade = null;
            Stop(aSourceName);
        }
    }
}
