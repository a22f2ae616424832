// Stand-in for the Unity engine (not the engine): its renderer, audio, animation and asset parts
// keep state only, and Graphics records what each frame draws for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The depth argument is ignored here, unlike Unity.
    /// </summary>
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        /// <summary>
        /// GetTemporary always makes a new texture and ReleaseTemporary does nothing, unlike Unity,
        /// which pools temporary textures for reuse.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static void ReleaseTemporary(RenderTexture temporary) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Always true here, while in Unity it depends on the shader and the graphics hardware.
        /// </summary>
        public bool isSupported => true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { }

        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out object value) ? (float)value : 0;
        public void SetVector(string name, Vector4 value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        /// <summary>
        /// A trigger stays true here until SetBool changes it, whereas Unity resets it once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    /// <summary>One call of Graphics: a texture drawn into a rect, or a blit of a texture into a target.</summary>
    public class DrawCall
    {
        public Rect rect, source;
        public Texture texture;
        public Color color;
        public RenderTexture target;
        public Material material;
    }

    public static class Graphics
    {
        /// <summary>What the last frame drew, in order.</summary>
        public static readonly List<DrawCall> drawn = new List<DrawCall>();

        public static void DrawTexture(Rect screenRect, Texture texture) =>
            DrawTexture(screenRect, texture, new Rect(0, 0, 1, 1), 0, 0, 0, 0, Color.white);

        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) =>
            drawn.Add(new DrawCall { rect = screenRect, texture = texture, source = sourceRect, color = color });

        public static void Blit(Texture source, RenderTexture dest, Material mat) =>
            drawn.Add(new DrawCall { texture = source, target = dest, material = mat });
    }
}
