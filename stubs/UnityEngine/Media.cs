// Stand-in for Unity's rendering and audio pieces: they keep their state only (no pixels, no sound).
// Art is a named placeholder object.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public Material material;
        public Material sharedMaterial { get { return material; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip clipField;
        [SerializeField] private float volumeField = 1f;
        public bool loop;
        private bool paused;

        public AudioClip clip { get { return clipField; } set { clipField = value; } }
        public float volume { get { return volumeField; } set { volumeField = Mathf.Clamp(value, 0f, 1f); } }
        public bool isPlaying { get; private set; }
        internal AudioClip lastPlayed { get; private set; }

        /// <summary>
        /// No clip ever ends here, so isPlaying stays true until Pause or Stop, while in Unity it
        /// turns false when a non-looping clip finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = clipField != null;
            paused = false;
            lastPlayed = clipField;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            lastPlayed = oneShot;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = paused;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = paused = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public EmissionModule emission { get { return new EmissionModule { owner = this }; } }
        internal bool emitting = true;

        public struct EmissionModule
        {
            internal ParticleSystem owner;

            public bool enabled
            {
                get { return owner.emitting; }
                set { owner.emitting = value; }
            }
        }

        public void Play() { isPlaying = true; }
        /// <summary>
        /// Simulate does nothing in this stub.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public string sortingLayerName { get; set; }
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }
}
