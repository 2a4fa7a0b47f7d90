// Stand-in for Unity's AudioClip and AudioSource (not Unity's code): no sound, played by the clock.
using System;
using System.IO;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }

        /// <summary>A clip from a WAV file: its length comes from the header.</summary>
        public static AudioClip FromWav(string path)
        {
            using var r = new BinaryReader(File.OpenRead(path));
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            r.ReadBytes(12);
            int byteRate = 0;
            while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(r.ReadBytes(4));
                int size = r.ReadInt32();
                if (id == "fmt ")
                {
                    r.ReadInt16();
                    clip.channels = r.ReadInt16();
                    clip.frequency = r.ReadInt32();
                    byteRate = r.ReadInt32();
                    r.ReadBytes(size - 12 + (size & 1));
                }
                else if (id == "data")
                {
                    clip.length = byteRate == 0 ? 0 : (float)size / byteRate;
                    break;
                }
                else
                {
                    r.ReadBytes(size + (size & 1));
                }
            }
            return clip;
        }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        float startedAt = -1;
        float pausedAt = -1;

        /// <summary>The clips played with PlayOneShot, last one last.</summary>
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (clip == null || startedAt < 0 || pausedAt >= 0) return false;
                return loop || Time.time - startedAt < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (clip == null || startedAt < 0) return 0;
                float t = (pausedAt >= 0 ? pausedAt : Time.time) - startedAt;
                return loop && clip.length > 0 ? t % clip.length : Math.Min(t, clip.length);
            }
            set
            {
                startedAt = (pausedAt >= 0 ? pausedAt : Time.time) - value;
            }
        }

        /// <summary>Starts from the beginning; a paused source resumes where it paused.</summary>
        public void Play()
        {
            startedAt = pausedAt >= 0 ? startedAt + Time.time - pausedAt : Time.time;
            pausedAt = -1;
        }

        /// <summary>
        /// The delay is ignored in this stub; Unity waits that many samples before playing.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() { startedAt = -1; pausedAt = -1; }
        public void Pause() { if (startedAt >= 0 && pausedAt < 0) pausedAt = Time.time; }
        /// <summary>
        /// Only recorded in this stub, with no playback; Unity plays the clip once without
        /// replacing the source's clip.
        /// </summary>
        public void PlayOneShot(AudioClip c) => lastOneShot = c;
    }
}
