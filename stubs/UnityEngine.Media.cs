// Stand-in for the Unity engine's textures, audio, rendering and web requests. Textures hold real
// pixels and WWW makes real requests; rendering, cameras and audio output are plain holders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            pixels = (Color32[])colors.Clone();
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates index straight into the array, so they land in another row
            // or throw. Unity instead clamps or repeats them by the texture's wrap mode.
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        /// <summary>
        /// Empty here because the pixels already live in the array. Unity uploads them to the GPU
        /// at this point.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Empty body: the texture keeps its pixels. Unity copies them from the active render
        /// target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        /// <summary>Takes the size from the PNG header; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG is recognised here. Unity's LoadImage also takes JPG data.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            Resize(ReadInt(data, 16), ReadInt(data, 20));
            return true;
        }

        private static int ReadInt(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }

        /// <summary>A real RGBA PNG of the pixels (row 0 is the bottom one).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        z.Write(new byte[] { c.r, c.g, c.b, c.a });
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] data, int at, int value)
        {
            data[at] = (byte)(value >> 24);
            data[at + 1] = (byte)(value >> 16);
            data[at + 2] = (byte)(value >> 8);
            data[at + 3] = (byte)value;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            WriteInt(chunk, data.Length + 8, (int)~crc);
            s.Write(chunk);
        }
    }

    public class MovieTexture : Texture
    {
        public bool isPlaying;

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture rt = new RenderTexture();
            rt.width = width;
            rt.height = height;
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both methods draw nothing, unlike Unity, which renders the texture.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Behaviour
    {
        /// <summary>Plain camera: a screen point is the world point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position, new Vector3(0, 0, 1));
        }
    }

    public class BoxCollider : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            // Any existing file counts as a bundle, and its contents are never read. Unity returns
            // null for data that is not a valid bundle.
            return File.Exists(path) ? new AssetBundle { name = path } : null;
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    /// <summary>A real request: file URLs read the file; http(s) goes through HttpClient, to the
    /// base in the setting WWW_HOST when it is set.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private Task task;
        private long received, total;
        private byte[] data;
        public string url;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            EngineHost.requests.Add(this);
            task = Task.Run(() => Fetch(form));
        }

        private async Task Fetch(WWWForm form)
        {
            try
            {
                if (!url.StartsWith("http"))
                {
                    string path = url.StartsWith("file:") ? "/" + url.Substring(5).TrimStart('/') : url;
                    data = File.ReadAllBytes(path);
                    return;
                }
                Uri uri = new Uri(url);
                string host = Environment.GetEnvironmentVariable("WWW_HOST");
                if (!string.IsNullOrEmpty(host))
                {
                    uri = new Uri(new Uri(host), uri.PathAndQuery);
                }
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (form != null)
                {
                    request.Content = new FormUrlEncodedContent(form.fields);
                }
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    total = response.Content.Headers.ContentLength ?? 0;
                    MemoryStream body = new MemoryStream();
                    Stream stream = await response.Content.ReadAsStreamAsync();
                    byte[] buffer = new byte[16384];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        body.Write(buffer, 0, read);
                        received += read;
                    }
                    data = body.ToArray();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public float progress
        {
            get { return isDone ? 1f : total > 0 ? (float)received / total : 0f; }
        }

        public string error { get; private set; }

        public byte[] bytes
        {
            get { return data ?? new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public AudioClip audioClip
        {
            get { return GetAudioClip(false); }
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            // Gives an empty clip named after the URL and decodes nothing. Unity builds the clip
            // from the downloaded audio.
            return new AudioClip { name = url };
        }

        /// <summary>
        /// Empty body: a running request is not stopped, unlike Unity, which aborts it and frees
        /// it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
