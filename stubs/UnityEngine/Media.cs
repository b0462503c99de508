// Stand-in for Unity's camera, textures, materials and audio. The renderer and the speaker are not
// rebuilt: materials keep no drawing state and audio plays nowhere. The camera and the microphone
// report sizes and sample positions as a device would.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
        }

        public void SetFloat(string name, float value)
        {
        }
    }

    /// <summary>
    /// rotation is the stand-in's own: how far the device turns its stream, in degrees.
    /// </summary>
    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
        public int rotation;
    }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices = new WebCamDevice[0];

        private readonly WebCamDevice device;
        private readonly int requestedWidth, requestedHeight;
        private int playFrame = int.MaxValue;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            device = Array.Find(devices, d => d.name == deviceName);
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        public void Play()
        {
            playFrame = Engine.frameCount;
        }

        /// <summary>
        /// 16 until the first frame after Play, then the requested size, turned with the stream.
        /// </summary>
        public int width => Engine.frameCount <= playFrame ? 16 : device.rotation % 180 == 0 ? requestedWidth : requestedHeight;

        public int height => Engine.frameCount <= playFrame ? 16 : device.rotation % 180 == 0 ? requestedHeight : requestedWidth;

        public int videoRotationAngle => device.rotation;

        public bool videoVerticallyMirrored => false;

        public Color32[] GetPixels32() => new Color32[width * height];
    }

    public class AudioClip : Object
    {
        public int frequency { get; internal set; }
        public int samples { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake;
        public AudioClip clip;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public static class Microphone
    {
        private static Stopwatch elapsed;
        private static AudioClip clip;
        private static bool looping;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            elapsed = Stopwatch.StartNew();
            looping = loop;
            return clip = new AudioClip { frequency = frequency, samples = lengthSec * frequency };
        }

        /// <summary>
        /// The samples written so far, counted from the real time since Start.
        /// </summary>
        public static int GetPosition(string deviceName)
        {
            long position = (long)(elapsed.Elapsed.TotalSeconds * clip.frequency);
            return (int)(looping ? position % clip.samples : Math.Min(position, clip.samples));
        }

        public static void End(string deviceName)
        {
            elapsed.Stop();
        }
    }
}
