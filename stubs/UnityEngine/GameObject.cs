// Stand-in for Unity's engine: GameObject, the holder of a Transform and components, with active state and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene (or prefab) object: a Transform plus components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelfValue = true;
        /// <summary>Kept out of the scene: a prefab, or a copy still being made.</summary>
        internal bool Held;
        /// <summary>Active in the scene: gets messages, frames, physics and Find.</summary>
        internal bool Live;
        private readonly Transform TransformValue;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            TransformValue = new Transform();
            TransformValue.GameObjectValue = this;
            Components.Add(TransformValue);
            Live = true;
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return TransformValue; }
        }

        public bool activeSelf
        {
            get { return ActiveSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform T = TransformValue; T != null; T = T.ParentValue)
                {
                    if (!T.GameObjectValue.ActiveSelfValue)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelfValue == value)
            {
                return;
            }
            ActiveSelfValue = value;
            RefreshLive();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>Works out whether the object is live; on a change, sends Awake/OnEnable or OnDisable down the hierarchy.</summary>
        internal void RefreshLive()
        {
            Transform Parent = TransformValue.ParentValue;
            bool Now = ActiveSelfValue && !Held && !IsDestroyed && (Parent == null || Parent.GameObjectValue.Live);
            if (Now == Live)
            {
                return;
            }
            Live = Now;
            foreach (Component C in Components.ToArray())
            {
                if (Live != Now)
                {
                    break;
                }
                MonoBehaviour Script = C as MonoBehaviour;
                if (Script != null && !Script.IsDestroyed)
                {
                    if (Now)
                    {
                        Engine.WakeScript(Script);
                    }
                    else
                    {
                        Engine.SleepScript(Script);
                    }
                }
            }
            foreach (Transform Child in TransformValue.Children.ToArray())
            {
                Child.GameObjectValue.RefreshLive();
            }
        }

        /// <summary>A new T here; on a live object a script wakes at once (Awake, OnEnable).</summary>
        public T AddComponent<T>() where T : Component
        {
            T C = (T)Activator.CreateInstance(typeof(T), true);
            C.GameObjectValue = this;
            Components.Add(C);
            Engine.Register(C);
            MonoBehaviour Script = C as MonoBehaviour;
            if (Script != null && Live)
            {
                Engine.WakeScript(Script);
            }
            return C;
        }

        public T GetComponent<T>()
        {
            foreach (Component C in Components)
            {
                if (C is T Found && !C.IsDestroyed)
                {
                    return Found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] All = GetComponentsInChildren<T>();
            return All.Length > 0 ? All[0] : default(T);
        }

        /// <summary>The T components on this object and below it, on active objects only, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> Found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(Found);
            }
            return Found.ToArray();
        }

        private void Collect<T>(List<T> Found)
        {
            foreach (Component C in Components)
            {
                if (C is T Item && !C.IsDestroyed)
                {
                    Found.Add(Item);
                }
            }
            foreach (Transform Child in TransformValue.Children)
            {
                if (Child.GameObjectValue.ActiveSelfValue)
                {
                    Child.GameObjectValue.Collect(Found);
                }
            }
        }

        /// <summary>The first T on this object or the nearest one above it.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform T2 = TransformValue; T2 != null; T2 = T2.ParentValue)
            {
                T Found = T2.GameObjectValue.GetComponent<T>();
                if (Found != null)
                {
                    return Found;
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method on every script here, private or disabled too; an inactive object gets nothing.</summary>
        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, value);
        }

        /// <summary>The first active object in the scene with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return Engine.FindObject(name);
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }
    }
}
