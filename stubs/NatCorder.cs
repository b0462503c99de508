// Stand-in for the NatCorder recording plugin. It encodes nothing: the recorders count the frames
// and audio samples they take, and StopRecording writes recording_<time>.mp4 (or .gif) into
// persistentDataPath holding the format and those counts, then calls back with its path.
using System;
using System.IO;
using UnityEngine;
using NatCorderU.Core.Clocks;

namespace NatCorderU.Core
{
    public enum Container
    {
        MP4,
        GIF
    }

    public struct VideoFormat
    {
        public readonly int width, height, framerate, bitrate, keyframeInterval;

        public VideoFormat(int width, int height, int framerate, int bitrate, int keyframeInterval)
        {
            this.width = width;
            this.height = height;
            this.framerate = framerate;
            this.bitrate = bitrate;
            this.keyframeInterval = keyframeInterval;
        }
    }

    public struct AudioFormat
    {
        public static readonly AudioFormat Unity = new AudioFormat { enabled = true };
        public static readonly AudioFormat None = new AudioFormat();

        private bool enabled;

        public override string ToString() => enabled ? "Unity" : "none";
    }

    public static class NatCorder
    {
        private static Container container;
        private static VideoFormat video;
        private static AudioFormat audio;
        private static Action<string> callback;
        private static GameClock clock;
        private static int frames;
        private static long samples, lastTimestamp;

        public static void StartRecording(Container container, VideoFormat video, AudioFormat audio, Action<string> callback)
        {
            NatCorder.container = container;
            NatCorder.video = video;
            NatCorder.audio = audio;
            NatCorder.callback = callback;
            clock = new GameClock();
            frames = 0;
            samples = lastTimestamp = 0;
        }

        internal static void CommitFrame()
        {
            frames++;
            lastTimestamp = clock.Timestamp;
        }

        internal static void CommitSamples(int count)
        {
            samples += count;
        }

        public static void StopRecording()
        {
            string path = Path.Combine(Application.persistentDataPath, $"recording_{DateTime.Now:yyyyMMdd_HHmmss_fffffff}.{container.ToString().ToLower()}");
            File.WriteAllText(path, $"video {video.width}x{video.height} {video.framerate} fps, bitrate {video.bitrate}, keyframes every {video.keyframeInterval} s\n"
                + $"frames {frames}, last at {lastTimestamp / 1e9:0.00} s\naudio {audio}, samples {samples}\n");
            Console.WriteLine("recorded " + path);
            callback(path);
        }
    }
}

namespace NatCorderU.Core.Recorders
{
    public class CameraRecorder : MonoBehaviour, IDisposable
    {
        public int recordEveryNthFrame = 1;
        private int frame;

        public static CameraRecorder Create(Camera camera) => camera.gameObject.AddComponent<CameraRecorder>();

        private void LateUpdate()
        {
            if (frame++ % recordEveryNthFrame == 0)
            {
                NatCorder.CommitFrame();
            }
        }

        public void Dispose() => Destroy(this);
    }

    public class AudioRecorder : MonoBehaviour, IDisposable
    {
        private AudioSource source;

        /// <summary>
        /// This stub ignores the mute argument. In NatCorder, setting mute silences the source's
        /// own playback while the recording runs.
        /// </summary>
        public static AudioRecorder Create(AudioSource source, bool mute)
        {
            AudioRecorder recorder = source.gameObject.AddComponent<AudioRecorder>();
            recorder.source = source;
            return recorder;
        }

        private void Update()
        {
            // The stub reads no audio. Its sample count comes from the clip frequency times the
            // frame time, so a 44100 Hz clip adds 1470 samples per frame.
            NatCorder.CommitSamples((int)(source.clip.frequency * Time.deltaTime));
        }

        public void Dispose() => Destroy(this);
    }
}

namespace NatCorderU.Core.Clocks
{
    /// <summary>
    /// Stamps frames in nanoseconds of game time since the recording started.
    /// </summary>
    public class GameClock
    {
        private readonly float start = Time.time;

        public long Timestamp => (long)((Time.time - start) * 1e9);
    }
}
