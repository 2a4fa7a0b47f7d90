// Stand-in for the UMP media player plug-in (not its code): no decoding. Path must name an existing file, whose
// length (ms) comes from the MP4 `mvhd` box; Time moves with the clock while playing; the end-reached listeners fire
// when Time reaches Length.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace UMP
{
    public class UniversalMediaPlayer : MonoBehaviour
    {
        string path = "";
        long length;
        bool ready;
        bool playing;
        long timeAtStart;
        float clockAtStart;
        readonly List<UnityAction> endReached = new List<UnityAction>();

        /// <summary>0 to 100.</summary>
        public float Volume { get; set; } = 100;

        /// <summary>A new path stops playback and opens the file: ready when it exists and holds an mvhd box.</summary>
        public string Path
        {
            get => path;
            set
            {
                Stop();
                path = value ?? "";
                length = File.Exists(path) ? MovieLength(path) : 0;
                ready = length > 0;
                if (!ready) Debug.LogError("UMP: cannot open " + path);
            }
        }

        public bool IsReady => ready;
        public bool IsPlaying => playing && Time < length;

        /// <summary>Milliseconds.</summary>
        public long Length => length;

        /// <summary>Milliseconds from the start.</summary>
        public long Time
        {
            get => playing ? Math.Min(length, timeAtStart + (long)((UnityEngine.Time.time - clockAtStart) * 1000 + 0.5f)) : timeAtStart;
            set
            {
                timeAtStart = Math.Clamp(value, 0, length);
                clockAtStart = UnityEngine.Time.time;
            }
        }

        /// <summary>Time as a fraction of Length.</summary>
        public float Position
        {
            get => length == 0 ? 0 : (float)Time / length;
            set => Time = (long)(value * length);
        }

        public void Play()
        {
            if (!ready || playing) return;
            if (timeAtStart >= length) timeAtStart = 0;
            playing = true;
            clockAtStart = UnityEngine.Time.time;
        }

        public void Pause()
        {
            timeAtStart = Time;
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            timeAtStart = 0;
        }

        public void AddEndReachedEvent(UnityAction action) => endReached.Add(action);

        void Update()
        {
            if (!playing || Time < length) return;
            timeAtStart = length;
            playing = false;
            foreach (UnityAction action in endReached.ToArray()) action();
        }

        /// <summary>The duration in the moov/mvhd box, in milliseconds; 0 when there is none.</summary>
        static long MovieLength(string file)
        {
            using var r = new BinaryReader(File.OpenRead(file));
            long end = r.BaseStream.Length;
            while (r.BaseStream.Position + 8 <= end)
            {
                long start = r.BaseStream.Position;
                long size = ReadUInt(r, 4);
                string type = new string(r.ReadChars(4));
                if (size == 1) size = ReadUInt(r, 8);
                else if (size == 0) size = end - start;
                if (type == "moov")
                {
                    end = start + size;
                    continue;
                }
                if (type == "mvhd")
                {
                    int version = r.ReadByte();
                    r.ReadBytes(3 + (version == 1 ? 16 : 8));
                    long timescale = ReadUInt(r, 4);
                    long duration = ReadUInt(r, version == 1 ? 8 : 4);
                    return timescale == 0 ? 0 : duration * 1000 / timescale;
                }
                if (size < 8) break;
                r.BaseStream.Position = start + size;
            }
            return 0;
        }

        static long ReadUInt(BinaryReader r, int bytes)
        {
            long v = 0;
            for (int i = 0; i < bytes; i++) v = (v << 8) | r.ReadByte();
            return v;
        }
    }
}
