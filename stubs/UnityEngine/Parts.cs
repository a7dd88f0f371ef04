/*
 * Stand-in for the Unity engine's parts that are not rebuilt (not the engine): camera maths, 2D
 * physics data, sound, animation, sprites, GUI, shaders and UI. They draw no picture and play no
 * sound; they keep the values set on them.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The enabled Camera on the active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.All())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && go.activeInHierarchy && camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        float unit => Screen.height / (2 * orthographicSize);

        /// <summary>
        /// The camera's rotation is ignored here and the view is always orthographic. Unity maps
        /// points through the camera's full pose and projection, so the two agree only for an
        /// unrotated orthographic camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * unit + Screen.width / 2f, (position.y - c.y) * unit + Screen.height / 2f, position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / unit + c.x, (position.y - Screen.height / 2f) / unit + c.y, position.z + c.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        /// <summary>Adds force / mass over one physics step of 0.02 s.</summary>
        public void AddForce(Vector2 force) => velocity += force / mass * 0.02f;
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public Bounds bounds
        {
            get
            {
                Vector2 center = (Vector2)transform.position + offset;
                return new Bounds { min = center - size / 2, max = center + size / 2 };
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;

        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Play()
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>
        /// A trigger stays true here until SetBool clears it, unlike Unity, where a trigger resets
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public bool flipY;
        public int sortingOrder;
        public bool enabled = true;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
    }

    public static class GUI
    {
        public static Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
        public static int depth;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public class Shader : Object
    {
        public bool isSupported = true;
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects = true;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public int fontSize = 14;
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0;
        public float maxValue = 1;

        /// <summary>Held within minValue to maxValue.</summary>
        public float value
        {
            get => current;
            // Changing minValue or maxValue later does not re-clamp the stored value here, as
            // Unity's Slider does.
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}
