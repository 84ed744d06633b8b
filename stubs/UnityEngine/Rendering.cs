// Stand-in for the Unity engine: cameras, renderers, materials, animators, particles and audio.
// Nothing is drawn or heard: each keeps its state to be read back, and a sound played prints a line.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A named blank placeholder for art.</summary>
    public class Texture : Object
    {
        public Texture(string name = "") { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name = "") { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name = "") { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material(string name = "") { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.clear; }
        public void SetFloat(string property, float value) { floats[property] = value; }

        public void Lerp(Material start, Material end, float t)
        {
            foreach (KeyValuePair<string, Color> c in start.colors)
                if (end.colors.ContainsKey(c.Key))
                    colors[c.Key] = Color.Lerp(c.Value, end.colors[c.Key], t);
            foreach (KeyValuePair<string, float> f in start.floats)
                if (end.floats.ContainsKey(f.Key))
                    floats[f.Key] = Mathf.Lerp(f.Value, end.floats[f.Key], t);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material instance;

        /// <summary>The renderer's own copy of its material, made when first asked for.</summary>
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial == null ? new Material(name) : new Material(sharedMaterial)); }
            set { sharedMaterial = instance = value; }
        }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.instance = null;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> positions = new List<Vector3>();

        public int positionCount { get { return positions.Count; } }
        public Vector3 GetPosition(int index) { return positions[index]; }

        public void SetVertexCount(int count)
        {
            while (positions.Count < count)
                positions.Add(Vector3.zero);
            positions.RemoveRange(count, positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        internal override Component Copy()
        {
            LineRenderer copy = (LineRenderer)base.Copy();
            copy.positions = new List<Vector3>(positions);
            return copy;
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Color32 startColor;
        }

        Particle[] particles = new Particle[0];

        public int particleCount { get { return particles.Length; } }

        /// <summary>
        /// New particles never move or expire and stay until SetParticles replaces the array,
        /// unlike Unity's particles, which die at the end of their lifetime.
        /// </summary>
        public void Emit(int count)
        {
            Particle[] more = new Particle[particles.Length + count];
            particles.CopyTo(more, 0);
            for (int i = particles.Length; i < more.Length; i++)
                more[i].startColor = Color.white;
            particles = more;
        }

        public int GetParticles(Particle[] into)
        {
            int n = System.Math.Min(into.Length, particles.Length);
            System.Array.Copy(particles, into, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size)
        {
            particles = new Particle[size];
            System.Array.Copy(from, particles, size);
        }
    }

    /// <summary>Keeps the last state played and the parameters set; animation events come from the host.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public string LastState { get; private set; }
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        HashSet<string> triggers = new HashSet<string>();

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            LastState = stateName;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
        /// <summary>
        /// A trigger stays set once added, since nothing here removes it, whereas Unity resets a
        /// trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public bool IsTriggered(string name) { return triggers.Contains(name); }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            copy.triggers = new HashSet<string>(triggers);
            return copy;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1;

        public void Play()
        {
            Debug.Log("music: " + clip?.name + (mute ? " (muted)" : ""));
        }

        public void PlayOneShot(AudioClip sound)
        {
            Debug.Log("sound: " + sound?.name + (mute ? " (muted)" : ""));
        }
    }

    /// <summary>An orthographic camera over a 1080 x 1920 screen, 100 pixels to a world unit,
    /// with the screen's centre at the camera's x and y.</summary>
    public class Camera : Behaviour
    {
        public const float Width = 1080, Height = 1920, PixelsPerUnit = 100;
        public Color backgroundColor;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                            return c;
                    }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Width / 2) / PixelsPerUnit, c.y + (p.y - Height / 2) / PixelsPerUnit, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            // The ray always points along world forward from the camera's depth and ignores the
            // camera's rotation, whereas Unity casts along the camera's own view direction.
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
