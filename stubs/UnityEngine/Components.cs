// A plain stand-in for the Unity engine, which cannot run here: the components, assets and attributes
// this project calls. No physics integration, no sprite drawing, no sound output.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force / mass;
    }

    /// <summary>
    /// Impulse alone, the mode this game uses: the velocity changes by force / mass at once.
    /// </summary>
    public enum ForceMode2D
    {
        Impulse
    }

    public class Collider2D : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        // No sound output: playing and stopping change nothing that can be read.
        public void Play() { }

        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class RenderTexture : Object
    {
        public readonly int width, height;
        public readonly Color[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws each source pixel times the material's colour into dest.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            for (int i = 0; i < source.pixels.Length; i++)
                dest.pixels[i] = source.pixels[i] * mat.color;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>
        /// Draws the view, which holds only the background here, then hands it with targetTexture to
        /// OnRenderImage on the camera's object, as the engine does.
        /// </summary>
        public void Render()
        {
            RenderTexture source = new RenderTexture(targetTexture.width, targetTexture.height, 0);
            Array.Fill(source.pixels, backgroundColor);
            gameObject.Send("OnRenderImage", source, targetTexture);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }
}
