// Stand-in for Unity's built-in components and assets (not Unity itself), with the members the game's
// scripts call. Nothing is drawn, simulated or heard: each keeps the state the scripts set, readable
// back the way Unity's Get calls allow.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<int, float> layers = new Dictionary<int, float>();
        private readonly Dictionary<AvatarIKGoal, float> positionWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, float> rotationWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3>();
        private readonly Dictionary<AvatarIKGoal, Quaternion> rotations = new Dictionary<AvatarIKGoal, Quaternion>();

        public float speed { get; set; } = 1f;

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTrigger(string name) => triggers.Add(name);
        public bool GetBool(string name) => triggers.Contains(name);
        public void SetLayerWeight(int layerIndex, float weight) => layers[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => layers.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1f : 0f;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => positionWeights[goal] = value;
        public float GetIKPositionWeight(AvatarIKGoal goal) => positionWeights.TryGetValue(goal, out float w) ? w : 0f;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => rotationWeights[goal] = value;
        public float GetIKRotationWeight(AvatarIKGoal goal) => rotationWeights.TryGetValue(goal, out float w) ? w : 0f;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => positions[goal] = goalPosition;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => positions.TryGetValue(goal, out Vector3 p) ? p : Vector3.zero;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => rotations[goal] = goalRotation;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => rotations.TryGetValue(goal, out Quaternion r) ? r : Quaternion.identity;
        public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;
        public void SetLookAtWeight(float weight) => lookAtWeight = weight;

        // Unity has no getters for the look-at; the stand-in shows what was set, where the head looks.
        public Vector3 lookAtPosition { get; private set; }
        public float lookAtWeight { get; private set; }
    }

    public class AnimationClip : Object
    {
        // Read-only in Unity, where the curves give it; the stand-in has no curves, so it is set.
        public float length { get; set; }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
    }

    /// <summary>The legacy Animation component: a clip plays for its length of scaled time.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();
        private float playingUntil;

        public AnimationClip clip { get; set; }
        public bool isPlaying => Time.time < playingUntil;

        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { clip = clip, name = newName });

        public bool Play()
        {
            if (clip == null) return false;
            playingUntil = Time.time + clip.length;
            return true;
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    /// <summary>Its velocity moves its object each frame; no gravity, no collisions.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 centerOfMass { get; set; }
    }

    public class Collider : Component { }

    public class Collision
    {
        /// <summary>What the physics part of the host reports as hit.</summary>
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public class Collision2D { }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Behaviour
    {
        private Material instance;

        public Material material { get => instance ?? (instance = new Material()); set => instance = value; }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object { }

    /// <summary>Nothing is heard: a source plays from Play or PlayOneShot until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip clip) => isPlaying |= clip != null;
        public void Stop() => isPlaying = false;
    }
}
