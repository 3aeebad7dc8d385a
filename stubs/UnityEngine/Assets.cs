// Stand-in for Unity's assets and media components: Resources read from the Resources folder
// beside the program, textures and sprites (art is blank: only sizes come from the PNG header),
// sprite and audio components on the simulated clock, the camera and PlayerPrefs. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public enum TextureFormat { ARGB32 }

    public enum FilterMode { Point }

    public class Texture2D : Object
    {
        readonly int width;
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public FilterMode filterMode { get; set; }

        /// <summary>A block of pixels, rows from the bottom up.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// This does nothing here, whereas Unity's Apply uploads the changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }

        /// <summary>
        /// Pivot and pixelsPerUnit are ignored in this stub, unlike Unity, which keeps both on the
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, textureRect = rect, name = "Created" };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        const float halfHeight = 256, halfWidth = 144;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault();

        /// <summary>
        /// The stub uses fixed half sizes of 144 by 256 world units and passes z through. Unity
        /// instead derives the point from the camera's own projection settings.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 point)
        {
            return transform.position + new Vector3((point.x - 0.5f) * 2 * halfWidth, (point.y - 0.5f) * 2 * halfHeight, point.z);
        }
    }

    /// <summary>Plays on the simulated clock; Play and PlayOneShot print a line, the stand-in's speaker.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float time;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// This only prints the clip name, and volume is never applied, whereas Unity plays the
        /// clip at the source's volume.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
            speak(clip);
        }

        public void PlayOneShot(AudioClip oneShot) => speak(oneShot);

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        void speak(AudioClip played)
        {
            if (played != null)
            {
                Host.Print(string.Format(CultureInfo.InvariantCulture, "[sound] {0}: {1}", name, played.name));
            }
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying)
            {
                return;
            }
            time += seconds;
            if (time >= clip.length)
            {
                if (loop)
                {
                    time -= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }

    /// <summary>Reads the Resources folder copied beside the program.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        static string find(string path, params string[] extensions)
        {
            return extensions.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
        }

        /// <summary>A TextAsset for a .json, .xml or .txt file; null when there is none.</summary>
        public static Object Load(string path)
        {
            string file = find(path, ".json", ".xml", ".txt");
            return file == null ? null : new TextAsset { text = File.ReadAllText(file), name = Path.GetFileName(path) };
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                (Texture2D texture, int width, int height) = sheet(path);
                if (texture == null)
                {
                    return null;
                }
                Sprite whole = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1);
                whole.name = Path.GetFileName(path);
                return (T)(Object)whole;
            }
            if (typeof(T) == typeof(AudioClip))
            {
                string file = find(path, ".wav");
                return file == null ? null : (T)(Object)new AudioClip { name = Path.GetFileName(path), length = wavLength(file) };
            }
            return Load(path) as T;
        }

        /// <summary>A sheet cut in 16x16 cells, left to right and top to bottom, named file_n.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            (Texture2D texture, int width, int height) = sheet(path);
            // Every sheet is cut into fixed 16x16 cells here, whereas Unity returns the sprites
            // defined in the sheet's import settings.
            List<T> cells = new List<T>();
            for (int row = 0; texture != null && row < height / 16; row++)
            {
                for (int column = 0; column < width / 16; column++)
                {
                    Sprite cell = Sprite.Create(texture, new Rect(column * 16, height - (row + 1) * 16, 16, 16), new Vector2(0.5f, 0.5f), 1);
                    cell.name = Path.GetFileName(path) + "_" + cells.Count;
                    cells.Add((T)(Object)cell);
                }
            }
            return cells.ToArray();
        }

        static (Texture2D, int, int) sheet(string path)
        {
            string file = find(path, ".png");
            if (file == null)
            {
                return (null, 0, 0);
            }
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                stream.ReadExactly(header);
            }
            int width = bigEndian(header, 16), height = bigEndian(header, 20);
            if (!textures.TryGetValue(file, out Texture2D texture))
            {
                texture = textures[file] = new Texture2D(width, height, TextureFormat.ARGB32, false);
            }
            return (texture, width, height);
        }

        static int bigEndian(byte[] bytes, int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];

        /// <summary>Seconds of sound: the data chunk's size over the format's bytes per second.</summary>
        static float wavLength(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            int byteRate = 0;
            for (int at = 12; at + 8 <= bytes.Length; at += 8 + BitConverter.ToInt32(bytes, at + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(bytes, at, 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(bytes, at + 16);
                }
                else if (id == "data")
                {
                    return (float)BitConverter.ToInt32(bytes, at + 4) / byteRate;
                }
            }
            return 0;
        }
    }

    /// <summary>Keeps its values in a file, so saves survive a restart; PLAYERPREFS_FILE points it elsewhere.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string> values;

        static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RhythmDungeon", "PlayerPrefs.txt");

        static Dictionary<string, string> saved()
        {
            if (loadedFrom != file)
            {
                loadedFrom = file;
                values = File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
            return values;
        }

        static void set(string key, string value)
        {
            // The whole file is written on every set, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            saved()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue) =>
            saved().TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value) => set(key, value.ToString(CultureInfo.InvariantCulture));

        public static float GetFloat(string key, float defaultValue) =>
            saved().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value) => set(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
}
