// Stand-in for Unity's built-in components that the game uses: AudioSource, Animator, Camera and
// the 2D physics query (Physics2D.OverlapBoxAll over enabled box colliders). Nothing is drawn or
// heard: each keeps the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }

        public void PlayOneShot(AudioClip oneShot, float volumeScale) { lastOneShot = oneShot; }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // Keeps the triggers and parameters it is given; every state is one clip a second long.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string lastTrigger { get; private set; }
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetTrigger(string name) { lastTrigger = name; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = lastTrigger ?? "" } } };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots)
                    foreach (Camera camera in root.GetComponentsInChildren<Camera>(false))
                        if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                return null;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal virtual bool Overlaps(Vector2 min, Vector2 max) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x) / 2, Mathf.Abs(size.y * scale.y) / 2);
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            return center.x - half.x <= max.x && center.x + half.x >= min.x && center.y - half.y <= max.y && center.y + half.y >= min.y;
        }
    }

    public static class Physics2D
    {
        // The enabled 2D colliders of active objects whose boxes meet the box (angle 0: axis-aligned).
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            Vector2 min = point - size / 2, max = point + size / 2;
            List<Collider2D> hits = new List<Collider2D>();
            foreach (GameObject root in Engine.Roots)
                foreach (Collider2D c in root.GetComponentsInChildren<Collider2D>(false))
                    if (c.enabled && c.Overlaps(min, max)) hits.Add(c);
            return hits.ToArray();
        }
    }
}
