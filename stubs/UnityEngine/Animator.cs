// Stand-in for Unity's Animator: runs the states of a controller that the scene gives it
// (lengths, transitions on triggers, bools and exit time), calls the StateMachineBehaviours
// and fires the states' animation events on the Animator's object. Also the legacy Animation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A controller's data, built by the scene: its first state is the default one.</summary>
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public List<string> layers = new List<string> { "Base Layer" };

        public AnimatorState State(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            var state = new AnimatorState { name = name, length = length, behaviours = behaviours.ToList() };
            states.Add(state);
            return state;
        }
    }

    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimatorState On(string trigger, string destination)
        {
            transitions.Add(new AnimatorTransition { parameter = trigger, destination = destination });
            return this;
        }

        public AnimatorState When(string boolName, bool value, string destination)
        {
            transitions.Add(new AnimatorTransition { parameter = boolName, boolValue = value, isBool = true, destination = destination });
            return this;
        }

        public AnimatorState Then(string destination)
        {
            transitions.Add(new AnimatorTransition { exitTime = true, destination = destination });
            return this;
        }

        public AnimatorState Event(float time, string functionName)
        {
            events.Add(new AnimationEvent { time = time, functionName = functionName });
            return this;
        }
    }

    public class AnimatorTransition
    {
        public string destination;
        public string parameter;
        public bool isBool;
        public bool boolValue;
        public bool exitTime;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string stateName)
        {
            return name == stateName || "Base Layer." + name == stateName;
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        private AnimatorState current;
        private float timeInState;
        private bool entered;

        internal string CurrentStateName { get { return current?.name; } }

        private void OnDisable()
        {
            current = null;
            timeInState = 0f;
            bools.Clear();
            triggers.Clear();
        }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// Unknown names give false silently here; Unity also returns false but logs a warning that
        /// the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public int GetLayerIndex(string layerName)
        {
            return runtimeAnimatorController == null ? -1 : runtimeAnimatorController.layers.IndexOf(layerName);
        }

        /// <summary>
        /// Only stored here; one layer runs, so weights change nothing, unlike Unity, which blends
        /// layers by weight.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        private AnimatorStateInfo Info
        {
            get { return new AnimatorStateInfo { name = current.name }; }
        }

        internal void Tick()
        {
            if (runtimeAnimatorController == null || runtimeAnimatorController.states.Count == 0) return;
            if (current == null)
            {
                current = runtimeAnimatorController.states[0];
                entered = false;
            }
            if (!entered)
            {
                entered = true;
                foreach (StateMachineBehaviour b in current.behaviours) b.OnStateEnter(this, Info, 0);
            }
            float before = timeInState;
            timeInState += Time.deltaTime;
            foreach (AnimationEvent e in current.events)
                if (e.time >= before && e.time < timeInState || e.time == 0 && before == 0) Engine.SendMessage(gameObject, e.functionName);
            if (current == null) return;
            foreach (StateMachineBehaviour b in current.behaviours) b.OnStateUpdate(this, Info, 0);
            AnimatorTransition next = current.transitions.FirstOrDefault(Ready);
            if (next != null)
            {
                if (!next.exitTime && !next.isBool) triggers.Remove(next.parameter);
                // Switches at once here. Unity blends over the transition's duration, calling the
                // new state's OnStateEnter as the blend starts and the old state's OnStateExit as
                // it ends.
                Go(next.destination);
            }
            else if (current.loop && timeInState >= current.length)
            {
                timeInState -= current.length;
            }
        }

        private bool Ready(AnimatorTransition t)
        {
            if (t.destination == current.name && !t.exitTime && !t.isBool && !triggers.Contains(t.parameter)) return false;
            // Waits the full length here; Unity's exit time is set per transition as a fraction of
            // the state's length.
            if (t.exitTime) return timeInState >= current.length;
            if (t.isBool) return GetBool(t.parameter) == t.boolValue && t.destination != current.name;
            return triggers.Contains(t.parameter);
        }

        private void Go(string destination)
        {
            AnimatorState target = runtimeAnimatorController.states.FirstOrDefault(s => s.name == destination);
            if (target == null) return;
            AnimatorStateInfo old = Info;
            AnimatorState leaving = current;
            foreach (StateMachineBehaviour b in leaving.behaviours) b.OnStateExit(this, old, 0);
            current = target;
            timeInState = 0f;
            entered = true;
            foreach (StateMachineBehaviour b in current.behaviours) b.OnStateEnter(this, Info, 0);
        }
    }

    /// <summary>The legacy Animation component: plays its clip's length once and fires the clip's events on its object.</summary>
    public class Animation : Behaviour
    {
        public float length = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        private float time;

        public bool isPlaying { get; private set; }

        public bool Play()
        {
            // Always true here; Unity's Play returns false when there is no clip to play.
            isPlaying = true;
            time = 0f;
            return true;
        }

        internal void Tick()
        {
            if (!isPlaying) return;
            float before = time;
            time += Time.deltaTime;
            bool end = time >= length;
            foreach (AnimationEvent e in events.ToList())
                if (e.time >= before && (e.time < time || end)) Engine.SendMessage(gameObject, e.functionName);
            if (end) isPlaying = false;
        }
    }
}
