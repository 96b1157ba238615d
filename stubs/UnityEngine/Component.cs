// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour, the parts attached to a GameObject.
using System.Collections;

namespace UnityEngine
{
    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject GameObjectValue;
        /// <summary>Whether a renderer was counted as seen at the last visibility pass.</summary>
        internal bool WasSeen;

        public GameObject gameObject
        {
            get { return GameObjectValue; }
        }

        public Transform transform
        {
            get { return GameObjectValue.transform; }
        }

        public override string name
        {
            get { return GameObjectValue.name; }
            set { GameObjectValue.name = value; }
        }

        public string tag
        {
            get { return GameObjectValue.tag; }
        }

        public bool CompareTag(string tag)
        {
            return GameObjectValue.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return GameObjectValue.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GameObjectValue.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GameObjectValue.GetComponentsInChildren<T>();
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider2D collider2D
        {
            get { return GetComponent<Collider2D>(); }
        }

        /// <summary>Called by the engine once a frame, after LateUpdate, on built-in components of active objects.</summary>
        internal virtual void EngineUpdate()
        {
        }

        /// <summary>Called on a built-in component's shallow copy made by Instantiate, to unshare what must not be shared.</summary>
        internal virtual void OnCopied(Component original)
        {
        }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        internal bool EnabledValue = true;

        public bool enabled
        {
            get { return EnabledValue; }
            set
            {
                if (EnabledValue == value)
                {
                    return;
                }
                EnabledValue = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return EnabledValue && GameObjectValue.activeInHierarchy; }
        }

        internal virtual void EnabledChanged()
        {
        }
    }

    /// <summary>Base of the game's scripts: the engine calls their message methods by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;
        /// <summary>Whether OnEnable was the last of OnEnable/OnDisable sent.</summary>
        internal bool Notified;
        internal Engine.ScriptMethods Methods;

        /// <summary>Runs the routine at once up to its first yield; the engine resumes it as the yield says.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>Ends every coroutine this script runs.</summary>
        public void StopAllCoroutines()
        {
            Engine.EndCoroutines(this);
        }

        internal override void EnabledChanged()
        {
            Engine.Notify(this);
        }
    }
}
