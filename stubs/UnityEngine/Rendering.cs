// Stand-in for Unity's renderers, sprites, audio and camera: nothing is drawn or heard. Sprites and
// clips are blank placeholders (a sprite's rect is its texture's size at its pixels per unit; a clip
// lasts its samples over its frequency); AudioSource keeps its state (a clip played without loop
// ends after its length, on unscaled time); the orthographic camera converts between screen and
// world points.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are ignored, so no size is kept; Unity's Texture2D keeps and reports
        /// them.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] Rect m_Rect;
        [SerializeField] float m_PixelsPerUnit = 100;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            // Texture and pivot are dropped, so the bounds below stay centred on zero for any
            // pivot; in Unity they move with the pivot.
            return new Sprite { m_Rect = rect, m_PixelsPerUnit = pixelsPerUnit };
        }

        public Rect rect { get { return m_Rect; } }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0)); }
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public bool flipX, flipY;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class AudioClip : Object
    {
        [SerializeField] int m_Samples, m_Frequency = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
        }

        public float length { get { return m_Frequency <= 0 ? 0 : (float)m_Samples / m_Frequency; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;
        float playEnd, oneShotEnd;

        public bool isPlaying
        {
            get { return (playing && (loop || Time.unscaledTime < playEnd)) || Time.unscaledTime < oneShotEnd; }
        }

        public void Play()
        {
            playing = clip != null;
            if (playing) playEnd = Time.unscaledTime + clip.length;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0;
        }

        public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }

        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            if (shot != null) oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + shot.length);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                return UnityPlayer.cameras.FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        /// <summary>
        /// The camera is always treated as orthographic here; Unity's Camera can also be
        /// perspective, where these conversions work differently.
        /// </summary>
        float UnitsPerPixel { get { return orthographicSize / (Screen.height / 2f); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
    }
}
