// Stand-in for UnityEngine.Events and UnityEngine.EventSystems: UnityEvent keeps the listeners
// added in code and the persistent calls a scene wires up (target and method name, copied with
// the object like Unity's).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>What the editor does when a method is chosen for the event in the inspector.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                if (call.target != null) Engine.Call(call.target, call.methodName);
            foreach (UnityAction listener in (listeners ?? new List<UnityAction>()).ToArray()) listener();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        private static readonly EventSystem none = new EventSystem();

        public static EventSystem current
        {
            get { return Object.FindObjectOfType<EventSystem>() ?? none; }
        }

        /// <summary>Clicks in the world come from the host's click command, never through a UI element.</summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
