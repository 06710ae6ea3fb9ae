// Stand-in for Unity's Animator: no controller asset exists, so it records parameters, the current
// state of each layer and layer weights. Written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<int, string> states = new Dictionary<int, string>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetBool(string name) => triggers.Contains(name);
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => states[layer < 0 ? 0 : layer] = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = states.TryGetValue(layer, out string s) ? s : null };
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0;
    }
}
