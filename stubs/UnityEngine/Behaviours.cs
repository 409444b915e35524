// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: the component's object and
// lookups, enabled, Invoke / CancelInvoke, coroutines and print.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool live;
        [NonSerialized] internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        /// <summary>Whether the component itself is switched on (Behaviours can be disabled).</summary>
        internal virtual bool IsOn { get { return true; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                on = value;
                Engine.Sync(this);
            }
        }

        public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }

        internal override bool IsOn { get { return on; } }
    }

    /// <summary>Scripts: messages (Awake, OnEnable, Start, Update, ...) are found by name, private ones too.</summary>
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Calls the named method (private too) after delay seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.InvokeCall { target = this, method = methodName, due = Time.now + time, seq = Engine.invokeSeq++ });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(c => c.target == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the named IEnumerator method (private too), so StopCoroutine(name) can stop it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Engine.Call(this, methodName, value, value != null) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.StopWhere(c => c.owner == this && c.root == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.StopWhere(c => c.owner == this && c.method == methodName);
        }
    }
}
