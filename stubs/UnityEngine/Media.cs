// Stand-in for the Unity engine: textures (a real PNG encoder, a blank screen), animation, audio and WWW.
// Nothing is drawn or heard: each component keeps the state that its Unity members report.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
        RGBA32,
        ARGB32
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private readonly Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// format and mipChain are ignored: every texture keeps one level of 32-bit RGBA pixels,
        /// where Unity allocates the given format and, when asked, a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Reads the stand-in screen, which is blank (opaque black): nothing is rendered.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (var y = 0; y < (int)source.height && destY + y < height; y++)
                for (var x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
        }

        /// <summary>
        /// Empty here; Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>An 8-bit RGBA PNG of the pixels, top row first.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (var y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (var x = 0; x < width; x++)
                {
                    var p = pixels[y * width + x];
                    raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4);
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
                raw.WriteTo(zlib);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray();
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length), 0, 4);
            png.Write(typed, 0, typed.Length);
            png.Write(BigEndian((int)Crc32(typed)), 0, 4);
        }

        private static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in data)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    /// <summary>Keeps which clips play; a clip plays until it is stopped.</summary>
    public class Animation : Behaviour
    {
        private readonly HashSet<string> playing = new HashSet<string>();

        /// <summary>
        /// Always answers true and leaves other clips playing; Unity answers false for a clip it
        /// does not have and, by default, stops the other clips of the same layer.
        /// </summary>
        public bool Play(string animation)
        {
            playing.Add(animation);
            return true;
        }

        public void Stop(string name)
        {
            playing.Remove(name);
        }

        public bool IsPlaying(string name)
        {
            return playing.Contains(name);
        }
    }

    /// <summary>Keeps the triggers that are set; nothing consumes them.</summary>
    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public bool GetBool(string name)
        {
            return triggers.Contains(name);
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Evaluates linearly between its keys, clamped past the first and the last.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0;
            if (time <= keys[0].time)
                return keys[0].value;
            for (var i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays on the unscaled clock: isPlaying until the clip's length has played, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private float startedAt;
        private float pausedAt = -1;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
        }

        /// <summary>Resumes a paused clip, else starts it from the beginning.</summary>
        public void Play()
        {
            startedAt = Time.unscaledTime - (pausedAt >= 0 ? pausedAt : 0);
            pausedAt = -1;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            pausedAt = -1;
        }

        public void Pause()
        {
            if (isPlaying)
                pausedAt = Time.unscaledTime - startedAt;
            playing = false;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }
    }

    /// <summary>
    /// A real HTTP POST of the form's fields. error holds the failure, or the status of a non-success answer.
    /// A coroutine that yields it resumes once it is done.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task request;
        private string errorText;
        private string body;

        public WWW(string url, WWWForm form)
        {
            request = Send(url, form);
        }

        private async Task Send(string url, WWWForm form)
        {
            try
            {
                var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                errorText = e.Message;
            }
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public string error
        {
            get { return isDone ? errorText : null; }
        }

        public string text
        {
            get { return isDone ? body ?? string.Empty : string.Empty; }
        }
    }
}
