// Stand-in for the Unity engine: Animator, 2D physics (bodies, box colliders, layers) and audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int nameHash { get; internal set; }
    }

    // The scene gives it clips by state name (AddClip); the first clip added is the default state,
    // which the animator goes back to whenever its object is activated again.
    public class Animator : Behaviour
    {
        class Clip
        {
            public float length;
            public bool loop;
            public Sprite[] frames;
            public string endMessage;
        }

        Dictionary<int, Clip> clips = new Dictionary<int, Clip>();
        int defaultState, state;
        float time;
        bool ended;
        [NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object>();

        public float speed { get; set; } = 1f;

        // Driver: frames (optional) are shown in turn over the clip on the SpriteRenderer of this object;
        // endMessage (optional) is sent to this object's scripts once when a non-looping clip ends.
        public void AddClip(string state, float length, bool loop, Sprite[] frames = null, string endMessage = null)
        {
            int hash = StringToHash(state);
            if (clips.Count == 0) defaultState = this.state = hash;
            clips[hash] = new Clip { length = length, loop = loop, frames = frames, endMessage = endMessage };
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateNameHash;
            Clip c;
            time = clips.TryGetValue(state, out c) && normalizedTime > 0f ? normalizedTime * c.length : 0f;
            ended = false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { nameHash = state };
        }

        // FNV-1a: the same name always gives the same hash.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name) { h ^= ch; h *= 16777619; }
            return (int)h;
        }

        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }

        internal void Rebind()
        {
            if (clips.Count == 0) return;
            state = defaultState;
            time = 0f;
            ended = false;
        }

        // Once a frame: advances the clip by deltaTime * speed and shows its current frame.
        internal void Step(float deltaTime)
        {
            Clip c;
            if (!clips.TryGetValue(state, out c)) return;
            time += deltaTime * speed;
            bool end = false;
            if (c.loop) time = c.length > 0f ? Mathf.Repeat(time, c.length) : 0f;
            else if (time >= c.length)
            {
                time = c.length;
                end = !ended;
                ended = true;
            }
            if (c.frames != null && c.frames.Length > 0)
            {
                int i = c.length > 0f ? (int)(time / c.length * c.frames.Length) : 0;
                SpriteRenderer r = GetComponent<SpriteRenderer>();
                if (r != null) r.sprite = c.frames[Mathf.Clamp(i, 0, c.frames.Length - 1)];
            }
            if (end && c.endMessage != null) gameObject.SendMessage(c.endMessage);
        }
    }

    public enum ForceMode2D { Force, Impulse }

    // Keeps velocity and takes forces (mass 1); it does not move the object.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += mode == ForceMode2D.Impulse ? torque : torque * Time.fixedDeltaTime;
        }

        // One physics step (mass 1): a body that is not kinematic falls under gravity and moves its
        // object by its velocity; kinematic bodies are left to the scripts.
        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity += Physics2D.gravity * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        static int lastId;
        [NonSerialized] internal int id = ++lastId;

        public bool isTrigger { get; set; }
    }

    // The box is size times the object's scale, centred on the object's position.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public static class Physics2D
    {
        static readonly bool[] ignored = new bool[32 * 32];

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
                throw new ArgumentException("Layer numbers must be between 0 and 31");
            ignored[layer1 * 32 + layer2] = ignored[layer2 * 32 + layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignored[layer1 * 32 + layer2];
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null };

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

        // Driver: names a user layer (8 to 31), as the project settings do.
        public static void SetLayerName(int layer, string name) { names[layer] = name; }
    }

    public class AudioClip : Object
    {
        // Stand-in constructor: a named clip with no sound.
        public AudioClip(string name) { this.name = name; }
    }

    // No sound: each clip played is added by name to AudioSource.played, for the start to print.
    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();

        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) played.Add(clip.name);
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) played.Add(clip.name);
        }
    }
}
