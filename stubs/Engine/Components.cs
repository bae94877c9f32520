// Stand-in for the Unity engine's components and assets (namespaces UnityEngine and UnityEngine.UI): they
// keep their values; a collider is the box of its transform's position and scale; sounds print a line.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors;
        public Material(string name) { this.name = name; colors = new Dictionary<string, Color>(); }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        // Shader keywords matter only to a renderer, and this stand-in draws nothing.
        public void EnableKeyword(string keyword) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        bool own;
        Material shared;
        public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
        /// <summary>This renderer's own copy of its material, made at the first use.</summary>
        public Material material
        {
            get
            {
                if (!own && shared != null) { shared = new Material(shared); own = true; }
                return shared;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public int particleCount;
        /// <summary>
        /// Emit only adds to particleCount; Unity also spawns and draws the particles.
        /// </summary>
        public void Emit(int count) => particleCount += count;
    }

    /// <summary>
    /// Every collider is treated as an axis-aligned box centred on its position and sized by its
    /// lossy scale, whatever its kind; Unity uses the collider's real shape, centre, size and
    /// rotation.
    /// </summary>
    public class Collider : Component
    {
        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position, sa = transform.lossyScale, sb = other.transform.lossyScale;
            return Mathf.Abs(a.x - b.x) * 2 < Mathf.Abs(sa.x) + Mathf.Abs(sb.x)
                && Mathf.Abs(a.y - b.y) * 2 < Mathf.Abs(sa.y) + Mathf.Abs(sb.y)
                && Mathf.Abs(a.z - b.z) * 2 < Mathf.Abs(sa.z) + Mathf.Abs(sb.z);
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Host.Print("sound: play " + clip.name);
        }

        public void Stop()
        {
            if (isPlaying) Host.Print("sound: stop " + clip.name);
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot) => Host.Print("sound: " + oneShot.name);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
