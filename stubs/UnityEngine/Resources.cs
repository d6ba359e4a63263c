// Stand-in for the Unity engine: resources read from the Resources folder beside the program, and audio
// whose clock runs in real time (there is no sound device).
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>The length in seconds from a WAV file's fmt and data chunks.</summary>
        internal static AudioClip From_Wav(string name, byte[] data)
        {
            int channels = 0, sample_rate = 0, bits = 0;
            long data_size = -1;
            int at = 12;
            while (at + 8 <= data.Length)
            {
                string chunk = Encoding.ASCII.GetString(data, at, 4);
                int size = BitConverter.ToInt32(data, at + 4);
                if (chunk == "fmt ")
                {
                    channels = BitConverter.ToInt16(data, at + 10);
                    sample_rate = BitConverter.ToInt32(data, at + 12);
                    bits = BitConverter.ToInt16(data, at + 22);
                }
                else if (chunk == "data")
                {
                    data_size = size;
                }
                at += 8 + size + (size & 1);
            }
            if (Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || channels <= 0 || sample_rate <= 0 || bits <= 0 || data_size < 0) return null;
            return new AudioClip { name = name, length = (float)((double)data_size / (channels * bits / 8) / sample_rate) };
        }
    }

    public class AudioSource : Behaviour
    {
        private readonly Stopwatch clock = new Stopwatch();
        private double offset;

        public AudioClip clip { get; set; }

        public bool isPlaying
        {
            get { Stop_At_End(); return clock.IsRunning; }
        }

        public float time
        {
            get { Stop_At_End(); return (float)Math.Min(offset + clock.Elapsed.TotalSeconds, clip == null ? 0 : clip.length); }
            set { offset = value; if (clock.IsRunning) clock.Restart(); else clock.Reset(); }
        }

        public void Play()
        {
            if (clip == null) return;
            offset = 0;
            clock.Restart();
        }

        public void Stop()
        {
            clock.Reset();
            offset = 0;
        }

        private void Stop_At_End()
        {
            // Unity's AudioSource can loop, but this stub has no loop setting. Once the real-time
            // clock passes the clip length, playback stays stopped until Play is called again.
            if (clock.IsRunning && (clip == null || offset + clock.Elapsed.TotalSeconds >= clip.length))
            {
                clock.Stop();
            }
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/name.ext beside the program, as Unity packs Assets/Resources; missing gives null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = null;
            // Only these extensions are tried. A text asset Unity accepts with another extension,
            // such as .json, or a .jpg image, gives null here. Any type other than TextAsset or
            // AudioClip is looked up as a .png texture.
            string[] endings = typeof(T) == typeof(TextAsset) ? new[] { ".txt", ".xml", ".bytes" }
                : typeof(T) == typeof(AudioClip) ? new[] { ".wav" } : new[] { ".png" };
            foreach (string ending in endings)
            {
                if (File.Exists(Path.Combine(folder, path + ending))) { file = Path.Combine(folder, path + ending); break; }
            }
            if (file == null) return null;
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(file) } as T;
            if (typeof(T) == typeof(AudioClip)) return AudioClip.From_Wav(name, File.ReadAllBytes(file)) as T;
            Texture2D texture = new Texture2D(2, 2) { name = name };
            if (!texture.LoadImage(File.ReadAllBytes(file))) return null;
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = name, texture = texture } as T;
            return texture as T;
        }
    }
}
