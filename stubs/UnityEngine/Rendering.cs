// Stand-in for UnityEngine's rendering and audio types (Texture2D, Sprite, SpriteRenderer, Material,
// Shader, Camera, ParticleSystem, AudioSource, AudioClip), written from the game's calls. Nothing is
// drawn or heard: textures hold pixels, renderers hold what they were given, sounds are noticed.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Texture2D's pixels feed sprites by reference, and the audio calls report to Engine.Notice
    /// instead of sounding.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Pixels start white; reads outside the texture are clamped to its edge.</summary>
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.white;
            }
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Max(0, Math.Min(width - 1, x));
            y = Math.Max(0, Math.Min(height - 1, y));
            return pixels[y * width + x];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data in the texture.");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        /// <summary>
        /// In Unity, Apply uploads the pixels to the GPU; here it does nothing.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
        public Rect textureRect { get; internal set; }
        public Texture2D texture { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, textureRect = rect, name = texture == null ? null : texture.name };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity gives null for a shader name it cannot find; this stub always returns a new Shader
        /// with that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader == null ? null : shader.name; }
    }

    public class Renderer : Component
    {
        public bool castShadows { get; set; }
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; }
        public Sprite sprite { get; set; }

        public SpriteRenderer() { color = Color.white; }
    }

    public class Camera : Behaviour
    {
        /// <summary>Half the view's height in world units, as the scene sets it.</summary>
        public float orthographicSize = 5;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
    }

    public class ParticleSystem : Component { }

    public class AudioClip : Object
    {
        /// <summary>Seconds, as the host sets it.</summary>
        public float length { get; set; }

        public AudioClip() { length = 1; }
    }

    /// <summary>Sounds are noticed with their clip and volume.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; }

        public AudioSource() { volume = 1; }

        public void Play() { Engine.Notice("music " + (clip == null ? "none" : clip.name) + " volume " + volume); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Engine.Notice("sound " + (clip == null ? "none" : clip.name) + " volume " + volumeScale);
        }

        /// <summary>
        /// Unity stops the playing clip; this stub does nothing and sends no notice.
        /// </summary>
        public void Stop() { }
    }
}
