// Stand-in for UnityEngine.Animator and the audio types (AudioSource, AudioClip, AudioMixer).
// Plain: the Animator holds its parameters and plays no clips; audio holds values and plays
// nothing. Clips are art, so the scene code tells an Animator (AddClip) which state and which
// animation events follow a trigger or a bool turning true; the Animator then calls those
// methods on its object at their times, as Unity's animation events do. The scene gives the clips'
// root motion (AddRootMotion), the curves they write into float parameters (AddCurve) and how they
// move a child (AddChildMotion) too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftHand = 2, RightHand }

    public struct AnimatorStateInfo
    {
        internal string stateTag;
        public bool IsTag(string tag) => stateTag == tag;
    }

    public class Animator : Behaviour
    {
        class Clip { public string parameter, tag; public float length; public (float time, string method)[] events; public readonly List<Move> moves = new List<Move>(); }
        class Move { public string child; public Vector3 rest; public (float time, Vector3 position)[] keys; }
        class Playing { public Clip clip; public float elapsed; public int nextEvent; }
        class RootMotion { public string whileBool, speedFloat; public float metersPerSecond; }
        class Curve { public string parameter; public float period; public string[] speedFloats; }

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        // Not readonly: an instantiated prefab keeps its clips, as a copy keeps its controller.
        List<Clip> clips = new List<Clip>();
        readonly List<Playing> playing = new List<Playing>();
        List<RootMotion> motions = new List<RootMotion>();
        List<Curve> curves = new List<Curve>();
        Vector3 rootDelta;
        float curveTime;
        public readonly List<string> layerNames = new List<string> { "Base Layer" };
        public float speed = 1;
        /// <summary>Where this frame's root motion takes the object.</summary>
        public Vector3 rootPosition { get => transform.position + rootDelta; set => transform.position = value; }

        /// <summary>Scene data: when `parameter` (a trigger, or a bool turning true) is set, the
        /// state tagged `stateTag` runs for `length` seconds and calls each event's method on this
        /// object at its time. A parameter written "!bool" names the state that bool stands for while
        /// false: its clip plays over and over until the bool turns true.</summary>
        public void AddClip(string parameter, float length, string stateTag = null, params (float time, string method)[] events)
        {
            clips.Add(new Clip { parameter = parameter, length = length, tag = stateTag, events = events.OrderBy(e => e.time).ToArray() });
        }

        /// <summary>Scene data: the root motion of a state: while bool `whileBool` is true, its clip
        /// carries the root forward at `metersPerSecond` times float `speedFloat` (the weight of the
        /// clip in its blend tree, at most 1).</summary>
        public void AddRootMotion(string whileBool, float metersPerSecond, string speedFloat)
        {
            motions.Add(new RootMotion { whileBool = whileBool, metersPerSecond = metersPerSecond, speedFloat = speedFloat });
        }

        /// <summary>Scene data: a curve of the locomotion clips, written into float `parameter`: a wave
        /// of `period` seconds while any of the floats `speedFloats` (the blend tree's inputs) is not
        /// zero, and zero while the state stands.</summary>
        public void AddCurve(string parameter, float period, params string[] speedFloats)
        {
            curves.Add(new Curve { parameter = parameter, period = period, speedFloats = speedFloats });
        }

        /// <summary>Scene data: how the clips of `parameter` move the child at path `child` (a hand or
        /// an arm through a swing, so that each swing touches anew): its local position at each key
        /// time, in a straight line between keys; where it stands now while none of them plays.</summary>
        public void AddChildMotion(string parameter, string child, params (float time, Vector3 position)[] keys)
        {
            var move = new Move { child = child, rest = transform.Find(child).localPosition, keys = keys };
            foreach (var c in clips.Where(c => c.parameter == parameter)) c.moves.Add(move);
        }

        /// <summary>Enabling an Animator enters its default state afresh: clips added under "Entry"
        /// play, and those of the bools that are false.</summary>
        void OnEnable()
        {
            StartClips("Entry");
            foreach (var p in clips.Select(c => c.parameter).Where(p => p.StartsWith("!") && !GetBool(p.Substring(1))).Distinct().ToArray()) StartClips(p);
        }

        void StartClips(string parameter)
        {
            foreach (var c in clips.Where(c => c.parameter == parameter))
            {
                playing.RemoveAll(p => p.clip == c);
                playing.Add(new Playing { clip = c });
                triggers.Remove(parameter);
            }
        }

        void Update()
        {
            float dt = Time.deltaTime * speed;
            bool moving = curves.Any(c => c.speedFloats.Any(f => Math.Abs(GetFloat(f)) > 0.01f));
            curveTime = moving ? curveTime + dt : 0;
            foreach (var c in curves) parameters[c.parameter] = moving ? (float)Math.Sin(2 * Math.PI * curveTime / c.period) : 0f;
            foreach (var p in playing.ToArray())
            {
                p.elapsed += dt;
                while (p.nextEvent < p.clip.events.Length && p.clip.events[p.nextEvent].time <= p.elapsed + 1e-5f)
                {
                    gameObject.SendMessage(p.clip.events[p.nextEvent++].method);
                }
                if (p.elapsed < p.clip.length) continue;
                // A bool's "while false" clip starts over; any other ends.
                if (p.clip.parameter.StartsWith("!")) (p.elapsed, p.nextEvent) = (p.elapsed - p.clip.length, 0);
                else playing.Remove(p);
            }
            // A moved child stands where its playing clip puts it, else at rest; it is written only when that changes.
            var at = clips.SelectMany(c => c.moves).GroupBy(m => m.child).ToDictionary(g => g.Key, g => g.First().rest);
            foreach (var p in playing) foreach (var m in p.clip.moves) at[m.child] = At(m.keys, p.elapsed);
            foreach (var (child, position) in at) { var t = transform.Find(child); if (t.localPosition != position) t.localPosition = position; }
        }

        static Vector3 At((float time, Vector3 position)[] keys, float t)
        {
            int i = Array.FindIndex(keys, k => k.time > t);
            if (i <= 0) return keys[i < 0 ? keys.Length - 1 : 0].position;
            return Vector3.Lerp(keys[i - 1].position, keys[i].position, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
        }

        // After the state machine each frame: a script's OnAnimatorMove takes the root motion over
        // (as Unity calls it), then the IK pass.
        void LateUpdate()
        {
            rootDelta = Vector3.zero;
            foreach (var m in motions)
                if (GetBool(m.whileBool)) rootDelta += transform.forward * m.metersPerSecond * Mathf.Clamp01(GetFloat(m.speedFloat)) * Time.deltaTime * speed;
            gameObject.SendMessage("OnAnimatorMove");
            gameObject.SendMessage("OnAnimatorIK", 0);
        }

        public void SetTrigger(string name) { triggers.Add(name); StartClips(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool v)
        {
            bool was = GetBool(name);
            parameters[name] = v;
            if (v != was) StartClips(v ? name : "!" + name);
            playing.RemoveAll(p => p.clip.parameter == (v ? "!" + name : name));
        }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) ? v is bool b && b : triggers.Contains(name);
        public void SetFloat(string name, float v) => parameters[name] = v;
        public void SetFloat(string name, float v, float dampTime, float dt) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public bool IsTriggerSet(string name) => triggers.Contains(name);
        public int GetLayerIndex(string name) => layerNames.IndexOf(name);
        public void SetLayerWeight(int layer, float w) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { stateTag = playing.LastOrDefault()?.clip.tag };

        public void SetIKPosition(AvatarIKGoal g, Vector3 p) { }
        public void SetIKRotation(AvatarIKGoal g, Quaternion r) { }
        public void SetIKPositionWeight(AvatarIKGoal g, float w) { }
        public void SetIKRotationWeight(AvatarIKGoal g, float w) { }
    }

    public class AudioClip : Object { public float length = 1; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing;
        public bool isPlaying => playing;
        public AudioClip lastOneShot;
        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
    }

    public class AudioListener : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float v) => true;
    }
}
