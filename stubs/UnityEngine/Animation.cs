// Stand-in for the engine's animation: Animator keeps its parameters and the state last set by Play or
// by a test (SetStateInfo); no clips run, the state's normalizedTime only advances with time and speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        readonly string stateName, stateTag;
        internal AnimatorStateInfo(string name, string tag, float normalizedTime, float length)
        { stateName = name ?? ""; stateTag = tag ?? ""; this.normalizedTime = normalizedTime; this.length = length; }
        public float normalizedTime { get; }
        public float length { get; }
        public bool IsName(string name) => name == stateName || name == "Base Layer." + stateName;
        public bool IsTag(string tag) => tag == stateTag;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        RuntimeAnimatorController controller;
        string stateName = "", stateTag = "";
        float stateTime, stateLength = 1f;
        bool inTransition;

        public float speed = 1f;
        // Tags of the controller's states by state name, applied when Play enters a state (set by a host or test).
        public Dictionary<string, string> stateTags = new Dictionary<string, string>();

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value) => ints[name] = value;
        // Triggers share the bool table: set until reset (nothing consumes them here), readable through GetBool.
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;

        // A new controller starts from its defaults, as a rebind does: parameters cleared, no state entered.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                if (ReferenceEquals(controller, value)) return;
                controller = value;
                bools.Clear(); floats.Clear(); ints.Clear();
                SetStateInfo("", "", 0f);
            }
        }

        public void Play(string stateName, int layer, float normalizedTime) =>
            SetStateInfo(stateName, stateTags.TryGetValue(stateName, out var tag) ? tag : "", normalizedTime, stateLength);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(stateName, stateTag, stateTime, stateLength);
        public bool IsInTransition(int layer) => inTransition;

        // For hosts and tests: the state the controller is in (length in seconds; 0 keeps normalizedTime still).
        public void SetStateInfo(string name, string tag = "", float normalizedTime = 0f, float length = 1f, bool inTransition = false)
        {
            stateName = name ?? ""; stateTag = tag ?? ""; stateTime = normalizedTime; stateLength = length; this.inTransition = inTransition;
        }

        protected internal override void EngineUpdate()
        {
            if (stateName.Length > 0 && stateLength > 0f) stateTime += Time.deltaTime * speed / stateLength;
        }

        protected internal override void OnCloned()
        {
            bools = new Dictionary<string, bool>(bools);
            floats = new Dictionary<string, float>(floats);
            ints = new Dictionary<string, int>(ints);
            stateTags = new Dictionary<string, string>(stateTags);
        }
    }
}

namespace UnityEngine.Animations
{
    // The scripts import this namespace but use nothing from it; a type makes the namespace exist.
    internal static class NamespaceAnchor { }
}
