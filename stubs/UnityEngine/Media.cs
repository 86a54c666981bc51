// Stand-in for the Unity engine: look and sound (renderers, materials, animation, audio,
// particles) kept as state a test can read, plus Debug's console log. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Shows its object's mesh; here only whether it is shown and with which material.
    public class Renderer : Component
    {
        private Material material_;

        public bool enabled { get; set; } = true;

        // This renderer's own material, made on first use.
        public Material material
        {
            get
            {
                if (material_ == null)
                {
                    material_ = new Material();
                }
                return material_;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    // A line through stored points; it starts with two points at the origin.
    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[2];

        // Resizing keeps the first points and adds new ones at the origin.
        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        // Copies as many points as both the array and positionCount hold; the count is kept.
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        }
    }

    public class Texture : Object
    {
    }

    // A material's colour, main texture and named shader values.
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color = Color.white;
        public Texture mainTexture;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        // 0 when never set.
        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetTextureOffset(string name, Vector2 offset)
        {
            offsets[name] = offset;
        }

        // Zero when never set.
        public Vector2 GetTextureOffset(string name)
        {
            Vector2 offset;
            return offsets.TryGetValue(name, out offset) ? offset : new Vector2(0f, 0f);
        }
    }

    public enum PlayMode
    {
        StopSameLayer,
        StopAll
    }

    // Settings of one named clip of an Animation.
    public class AnimationState
    {
        public float speed = 1f;
    }

    // Plays named clips; it only records their names in play order.
    public class Animation : Behaviour
    {
        // The name recorded by Play(), which plays the default clip.
        public const string DefaultClip = "default";

        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // Test's side: each clip played, in order.
        public List<string> Played = new List<string>();

        // The state of the named clip, made on first use.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        public void Play()
        {
            Played.Add(DefaultClip);
        }

        public void Play(string name)
        {
            Played.Add(name);
        }

        public void Play(string name, PlayMode mode)
        {
            Played.Add(name);
        }
    }

    // Parameters of an animation state machine; a trigger stays set.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> triggers = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers[name] = true;
        }

        // Whether the trigger is set.
        public bool GetTrigger(string name)
        {
            return triggers.ContainsKey(name);
        }
    }

    public class AudioClip : Object
    {
    }

    // Plays a clip; here only counted.
    public class AudioSource : Behaviour
    {
        // Test's side: how many times Play was called.
        public int PlayCount;

        public void Play()
        {
            PlayCount++;
        }

        public void Stop()
        {
        }
    }

    public static class AudioListener
    {
        // Pauses all sound.
        public static bool pause;
    }

    // Emits particles from Play until Stop.
    public class ParticleSystem : Component
    {
        public bool isEmitting { get; private set; }
        public void Play()
        {
            isEmitting = true;
        }

        public void Stop()
        {
            isEmitting = false;
        }
    }

    // Writes messages to the console, a line each; errors too, so one redirect catches both.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }

        // Draws nothing.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
