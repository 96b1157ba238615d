// Stand-in for Unity's engine: the player loop that Unity runs and the host drives here (frames, messages,
// coroutines, Instantiate and Destroy). Unity has no such class; the host and tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs the scene: one call of RunFrame is one frame of Unity's player loop.</summary>
    public static class Engine
    {
        /// <summary>The message methods of one script type, looked up once.</summary>
        internal sealed class ScriptMethods
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable;
            public readonly Dictionary<string, MethodInfo> ByName = new Dictionary<string, MethodInfo>();
        }

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int WaitFrame = 0, WaitSeconds = 1, WaitFixed = 2, WaitEndOfFrame = 3;

        private static readonly Dictionary<Type, ScriptMethods> MethodCache = new Dictionary<Type, ScriptMethods>();
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
        private static readonly List<Component> BuiltIns = new List<Component>();
        internal static readonly List<Collider> Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> PendingDestroys = new List<Object>();
        internal static readonly Dictionary<string, Object> ResourceAssets = new Dictionary<string, Object>();
        internal static double GameTime;
        private static double FixedTime;
        private static string PrefsFileValue;

        /// <summary>The project's layer names, index = layer (LayerMask.NameToLayer reads them).</summary>
        public static string[] LayerNames = DefaultLayers();

        /// <summary>Whether Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The file that keeps PlayerPrefs as key=value lines; null keeps them in memory only.</summary>
        public static string PrefsFile
        {
            get { return PrefsFileValue; }
            set
            {
                PrefsFileValue = value;
                PlayerPrefs.Load();
            }
        }

        private static string[] DefaultLayers()
        {
            string[] Names = new string[32];
            for (int i = 0; i < 32; i++)
            {
                Names[i] = "";
            }
            Names[0] = "Default";
            Names[1] = "TransparentFX";
            Names[2] = "Ignore Raycast";
            Names[4] = "Water";
            Names[5] = "UI";
            return Names;
        }

        /// <summary>Forgets every object (they then compare equal to null), message, coroutine, key, resource,
        /// prefab mark and pref; time, frame count, time scale and the quit flag start over.</summary>
        public static void Reset()
        {
            foreach (GameObject O in Objects)
            {
                O.IsDestroyed = true;
                O.Live = false;
                foreach (Component C in O.Components)
                {
                    C.IsDestroyed = true;
                }
            }
            Objects.Clear();
            Scripts.Clear();
            BuiltIns.Clear();
            Colliders.Clear();
            Bodies.Clear();
            Coroutines.Clear();
            PendingDestroys.Clear();
            ResourceAssets.Clear();
            Input.Clear();
            PrefsFileValue = null;
            PlayerPrefs.Load();
            GameTime = 0;
            FixedTime = 0;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            QuitRequested = false;
        }

        public static void PressKey(KeyCode Key)
        {
            Input.Press(Key);
        }

        public static void ReleaseKey(KeyCode Key)
        {
            Input.Release(Key);
        }

        /// <summary>Makes the object an asset: out of the scene and without messages, though active. Mark it before
        /// its components wake (new, or built under an inactive root).</summary>
        public static void MarkPrefab(GameObject Prefab)
        {
            Prefab.Held = true;
            Prefab.RefreshLive();
        }

        /// <summary>Puts an asset where Resources.LoadAsync finds it.</summary>
        public static void RegisterResource(string Path, Object Asset)
        {
            ResourceAssets[Path] = Asset;
        }

        /// <summary>One frame of that much real time: Starts, fixed steps, Update and coroutines, LateUpdate,
        /// built-in components, renderer visibility, end-of-frame coroutines, then pending destroys. Destroys asked
        /// between frames (by the host's input, which Unity handles inside the frame before) go first.</summary>
        public static void RunFrame(float RealSeconds)
        {
            DestroyPending();
            Time.frameCount++;
            Time.realtimeSinceStartup += RealSeconds;
            Time.unscaledDeltaTime = RealSeconds;
            float Delta = Mathf.Min(RealSeconds, Time.maximumDeltaTime) * Time.timeScale;
            GameTime += Delta;
            Time.deltaTime = Delta;
            Input.BeginFrame();

            RunStarts();
            Time.deltaTime = Time.fixedDeltaTime;
            while (FixedTime + Time.fixedDeltaTime <= GameTime + 1e-6)
            {
                FixedTime += Time.fixedDeltaTime;
                RunScripts(2);
                Physics.Step(Time.fixedDeltaTime);
                RunCoroutines(WaitFixed);
            }
            Time.deltaTime = Delta;

            RunStarts();
            RunScripts(0);
            RunCoroutines(WaitFrame);
            RunScripts(1);
            int Count = BuiltIns.Count;
            for (int i = 0; i < Count; i++)
            {
                Component C = BuiltIns[i];
                if (!C.IsDestroyed && C.GameObjectValue.Live)
                {
                    C.EngineUpdate();
                }
            }
            UpdateVisibility();
            RunCoroutines(WaitEndOfFrame);
            // Pending destroys are carried out after the end-of-frame coroutines. Unity carries
            // them out after the Update loop and before rendering, so in Unity a coroutine resumed
            // by WaitForEndOfFrame already finds them gone.
            DestroyPending();
            Coroutines.RemoveAll(Co => Co.Done);
        }

        internal static void Register(GameObject O)
        {
            Objects.Add(O);
        }

        internal static void Register(Component C)
        {
            MonoBehaviour Script = C as MonoBehaviour;
            if (Script != null)
            {
                Script.Methods = MethodsOf(C.GetType());
                Scripts.Add(Script);
                return;
            }
            BuiltIns.Add(C);
            if (C is Collider Col)
            {
                Colliders.Add(Col);
            }
            if (C is Rigidbody Body)
            {
                Bodies.Add(Body);
            }
        }

        internal static GameObject FindObject(string Name)
        {
            foreach (GameObject O in Objects)
            {
                if (O.Live && O.name == Name)
                {
                    return O;
                }
            }
            return null;
        }

        // ---- messages ----

        /// <summary>The named method of the script type or a base, private too; with MaxParameters 1 one taking
        /// an argument is preferred.</summary>
        private static MethodInfo FindMethod(Type T, string Name, int MaxParameters)
        {
            for (; T != null && T != typeof(MonoBehaviour); T = T.BaseType)
            {
                MethodInfo Found = null;
                foreach (MethodInfo M in T.GetMethods(Declared))
                {
                    if (M.Name == Name && M.GetParameters().Length <= MaxParameters && !M.IsGenericMethodDefinition
                        && (Found == null || M.GetParameters().Length > Found.GetParameters().Length))
                    {
                        Found = M;
                    }
                }
                if (Found != null)
                {
                    return Found;
                }
            }
            return null;
        }

        internal static ScriptMethods MethodsOf(Type T)
        {
            ScriptMethods Methods;
            if (!MethodCache.TryGetValue(T, out Methods))
            {
                Methods = new ScriptMethods();
                Methods.Awake = FindMethod(T, "Awake", 0);
                Methods.OnEnable = FindMethod(T, "OnEnable", 0);
                Methods.Start = FindMethod(T, "Start", 0);
                Methods.Update = FindMethod(T, "Update", 0);
                Methods.LateUpdate = FindMethod(T, "LateUpdate", 0);
                Methods.FixedUpdate = FindMethod(T, "FixedUpdate", 0);
                Methods.OnDisable = FindMethod(T, "OnDisable", 0);
                MethodCache[T] = Methods;
            }
            return Methods;
        }

        /// <summary>Calls a message method; an exception is reported on standard error, as Unity's console would,
        /// and the frame goes on.</summary>
        internal static void Call(MonoBehaviour Script, MethodInfo Method, object[] Args)
        {
            if (Method == null)
            {
                return;
            }
            try
            {
                object Result = Method.Invoke(Script, BindingFlags.DoNotWrapExceptions, null, Args, null);
                if (Result is IEnumerator Routine)
                {
                    StartCoroutine(Script, Routine);
                }
            }
            catch (Exception E)
            {
                Report(E, Script.GetType().Name + "." + Method.Name);
            }
        }

        /// <summary>One line on standard error: the exception, where the engine called, and where it was thrown.</summary>
        private static void Report(Exception E, string Where)
        {
            string Trace = E.StackTrace ?? "";
            int End = Trace.IndexOf('\n');
            Console.Error.WriteLine(E.GetType().Name + " in " + Where + ": " + E.Message + " (" + (End < 0 ? Trace : Trace.Substring(0, End)).Trim() + ")");
        }

        /// <summary>SendMessage: every script of a live object, disabled ones too.</summary>
        internal static void Send(GameObject Target, string Name, object Arg)
        {
            if (Target == null || !Target.Live)
            {
                return;
            }
            foreach (Component C in Target.Components.ToArray())
            {
                MonoBehaviour Script = C as MonoBehaviour;
                if (Script == null || Script.IsDestroyed)
                {
                    continue;
                }
                MethodInfo Method;
                // A name that no script method has is cached as null and then skipped with nothing
                // logged, whereas Unity's SendMessage by default logs an error when no script
                // receives the message.
                if (!Script.Methods.ByName.TryGetValue(Name, out Method))
                {
                    Method = FindMethod(Script.GetType(), Name, 1);
                    Script.Methods.ByName[Name] = Method;
                }
                Call(Script, Method, Method != null && Method.GetParameters().Length == 1 ? new object[] { Arg } : null);
            }
        }

        /// <summary>The script's object became live: Awake the first time, then OnEnable if enabled.</summary>
        internal static void WakeScript(MonoBehaviour Script)
        {
            if (!Script.Awoken)
            {
                Script.Awoken = true;
                Call(Script, Script.Methods.Awake, null);
            }
            Notify(Script);
        }

        /// <summary>The script's object stopped being live: OnDisable if OnEnable was sent; its coroutines end.</summary>
        internal static void SleepScript(MonoBehaviour Script)
        {
            if (Script.Notified)
            {
                Script.Notified = false;
                Call(Script, Script.Methods.OnDisable, null);
            }
            EndCoroutines(Script);
        }

        /// <summary>The script's coroutines end where they wait.</summary>
        internal static void EndCoroutines(MonoBehaviour Script)
        {
            for (int i = 0; i < Coroutines.Count; i++)
            {
                if (Coroutines[i].Owner == Script)
                {
                    Coroutines[i].Done = true;
                }
            }
        }

        /// <summary>Sends OnEnable or OnDisable when the script's running state differs from the last one sent.</summary>
        internal static void Notify(MonoBehaviour Script)
        {
            bool Enabled = Script.EnabledValue && Script.Awoken && Script.GameObjectValue.Live && !Script.IsDestroyed;
            if (Enabled != Script.Notified)
            {
                Script.Notified = Enabled;
                Call(Script, Enabled ? Script.Methods.OnEnable : Script.Methods.OnDisable, null);
            }
        }

        private static bool Runs(MonoBehaviour Script)
        {
            return Script.EnabledValue && !Script.IsDestroyed && Script.GameObjectValue.Live;
        }

        private static void RunStarts()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                MonoBehaviour Script = Scripts[i];
                if (!Script.Started && Script.Awoken && Runs(Script))
                {
                    Script.Started = true;
                    Call(Script, Script.Methods.Start, null);
                }
            }
        }

        /// <summary>Kind 0: Update, 1: LateUpdate, 2: FixedUpdate, on started scripts that run.</summary>
        private static void RunScripts(int Kind)
        {
            int Count = Scripts.Count;
            for (int i = 0; i < Count; i++)
            {
                MonoBehaviour Script = Scripts[i];
                MethodInfo Method = Kind == 0 ? Script.Methods.Update : Kind == 1 ? Script.Methods.LateUpdate : Script.Methods.FixedUpdate;
                if (Method != null && Script.Started && Runs(Script))
                {
                    Call(Script, Method, null);
                }
            }
        }

        private static void UpdateVisibility()
        {
            int Count = BuiltIns.Count;
            for (int i = 0; i < Count; i++)
            {
                Renderer R = BuiltIns[i] as Renderer;
                if (R == null || R.IsDestroyed)
                {
                    continue;
                }
                bool Seen = R.enabled && R.GameObjectValue.Live;
                if (Seen != R.WasSeen)
                {
                    R.WasSeen = Seen;
                    // Visibility here depends only on the renderer being enabled on a live object.
                    // Unity sends OnBecameVisible and OnBecameInvisible when some camera starts or
                    // stops showing the renderer, and this stub never checks any camera.
                    Send(R.GameObjectValue, Seen ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour Owner, IEnumerator Routine)
        {
            if (Routine == null || Owner.IsDestroyed || !Owner.GameObjectValue.Live)
            {
                // A destroyed owner, or one whose object is not live, gets null back with nothing
                // logged; Unity logs an error when a coroutine is started on an inactive object.
                return null;
            }
            Coroutine Co = new Coroutine();
            Co.Owner = Owner;
            Co.Routine = Routine;
            Advance(Co);
            if (!Co.Done)
            {
                Coroutines.Add(Co);
            }
            return Co;
        }

        private static void Advance(Coroutine Co)
        {
            try
            {
                if (!Co.Routine.MoveNext())
                {
                    Co.Done = true;
                    return;
                }
            }
            catch (Exception E)
            {
                Report(E, "a coroutine of " + Co.Owner.GetType().Name);
                Co.Done = true;
                return;
            }
            object Yielded = Co.Routine.Current;
            Co.YieldFrame = Time.frameCount;
            // Any other yielded value, a Coroutine or an AsyncOperation included, is treated as a
            // one-frame wait. Unity instead resumes the routine only after the nested coroutine or
            // the operation has finished.
            Co.Wait = WaitFrame;
            if (Yielded is WaitForSeconds Seconds)
            {
                Co.Wait = WaitSeconds;
                Co.Until = GameTime + Seconds.Seconds;
            }
            else if (Yielded is WaitForFixedUpdate)
            {
                Co.Wait = WaitFixed;
            }
            else if (Yielded is WaitForEndOfFrame)
            {
                Co.Wait = WaitEndOfFrame;
            }
        }

        private static void RunCoroutines(int Phase)
        {
            int Count = Coroutines.Count;
            for (int i = 0; i < Count; i++)
            {
                Coroutine Co = Coroutines[i];
                if (Co.Done)
                {
                    continue;
                }
                if (Co.Owner.IsDestroyed)
                {
                    Co.Done = true;
                    continue;
                }
                bool Due;
                if (Phase == WaitFrame)
                {
                    Due = (Co.Wait == WaitFrame || (Co.Wait == WaitSeconds && GameTime >= Co.Until - 1e-5)) && Time.frameCount > Co.YieldFrame;
                }
                else
                {
                    Due = Co.Wait == Phase;
                }
                if (Due)
                {
                    Advance(Co);
                }
            }
        }

        // ---- Instantiate and Destroy ----

        internal static Object Instantiate(Object Original, bool Placed, Vector3 Position, Quaternion Rotation)
        {
            GameObject Source = Original as GameObject;
            if (Source == null && Original is Component)
            {
                Source = ((Component)Original).GameObjectValue;
            }
            if (Source == null)
            {
                return Original.ShallowCopy();
            }
            Dictionary<object, object> Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> Originals = new List<Component>();
            GameObject Root = CopyTree(Source, null, Map, Originals);
            foreach (Component From in Originals)
            {
                Component To = (Component)Map[From];
                if (From is MonoBehaviour)
                {
                    CopyFields(From, To, Map);
                }
                else
                {
                    To.OnCopied(From);
                }
            }
            Root.name = Source.name + "(Clone)";
            Root.transform.position = Placed ? Position : Source.transform.position;
            Root.transform.rotation = Placed ? Rotation : Source.transform.rotation;
            Root.Held = false;
            Root.RefreshLive();
            return (Object)Map[Original];
        }

        private static GameObject CopyTree(GameObject From, GameObject Parent, Dictionary<object, object> Map, List<Component> Originals)
        {
            GameObject To = new GameObject(From.name);
            To.Held = Parent == null;
            To.Live = false;
            To.ActiveSelfValue = From.ActiveSelfValue;
            To.layer = From.layer;
            To.tag = From.tag;
            if (Parent != null)
            {
                To.transform.Attach(Parent.transform);
            }
            To.transform.localPosition = From.transform.localPosition;
            To.transform.localRotation = From.transform.localRotation;
            To.transform.localScale = From.transform.localScale;
            Map[From] = To;
            Map[From.transform] = To.transform;
            foreach (Component C in From.Components)
            {
                if (C is Transform || C.IsDestroyed)
                {
                    continue;
                }
                Component Copy;
                if (C is MonoBehaviour)
                {
                    Copy = (Component)Activator.CreateInstance(C.GetType(), true);
                    ((Behaviour)Copy).EnabledValue = ((Behaviour)C).EnabledValue;
                }
                else
                {
                    Copy = (Component)C.ShallowCopy();
                    Copy.WasSeen = false;
                }
                Copy.GameObjectValue = To;
                To.Components.Add(Copy);
                Register(Copy);
                Map[C] = Copy;
                Originals.Add(C);
            }
            foreach (Transform Child in From.transform.Children)
            {
                if (!Child.GameObjectValue.IsDestroyed)
                {
                    CopyTree(Child.GameObjectValue, To, Map, Originals);
                }
            }
            return To;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized],
        /// of a type it can store; base classes included.</summary>
        private static FieldInfo[] SerializedFields(Type T)
        {
            FieldInfo[] Fields;
            if (!FieldCache.TryGetValue(T, out Fields))
            {
                List<FieldInfo> Found = new List<FieldInfo>();
                for (Type B = T; B != null && B != typeof(MonoBehaviour) && B != typeof(object); B = B.BaseType)
                {
                    foreach (FieldInfo F in B.GetFields(Declared))
                    {
                        if (!F.IsInitOnly && !F.IsDefined(typeof(NonSerializedAttribute), false) && (F.IsPublic || F.IsDefined(typeof(SerializeField), false)) && Storable(F.FieldType, true))
                        {
                            Found.Add(F);
                        }
                    }
                }
                Fields = Found.ToArray();
                FieldCache[T] = Fields;
            }
            return Fields;
        }

        private static bool Storable(Type T, bool AllowList)
        {
            if (T.IsPrimitive || T.IsEnum || T == typeof(string) || typeof(Object).IsAssignableFrom(T))
            {
                return true;
            }
            if (T.IsArray)
            {
                return AllowList && T.GetArrayRank() == 1 && Storable(T.GetElementType(), false);
            }
            if (T.IsGenericType)
            {
                return AllowList && T.GetGenericTypeDefinition() == typeof(List<>) && Storable(T.GetGenericArguments()[0], false);
            }
            if (T.IsValueType && T.Namespace == "UnityEngine")
            {
                return true;
            }
            return !T.IsAbstract && !typeof(Delegate).IsAssignableFrom(T) && !T.IsInterface && T.Assembly != typeof(object).Assembly && T.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object From, object To, Dictionary<object, object> Map)
        {
            foreach (FieldInfo F in SerializedFields(From.GetType()))
            {
                F.SetValue(To, CopyValue(F.GetValue(From), Map));
            }
        }

        /// <summary>A serialized value as the copy holds it: objects inside the copied hierarchy become their copies,
        /// arrays, lists and [Serializable] classes become new ones.</summary>
        private static object CopyValue(object Value, Dictionary<object, object> Map)
        {
            // A null field of a [Serializable] class type stays null in the copy. Unity's
            // serializer does not keep such nulls and gives the copy a new default instance
            // instead.
            if (Value == null || Value is string || Value.GetType().IsPrimitive || Value.GetType().IsEnum)
            {
                return Value;
            }
            if (Value is Object)
            {
                object Copy;
                return Map.TryGetValue(Value, out Copy) ? Copy : Value;
            }
            Type T = Value.GetType();
            if (Value is Array Items)
            {
                Array Copy = Array.CreateInstance(T.GetElementType(), Items.Length);
                for (int i = 0; i < Items.Length; i++)
                {
                    Copy.SetValue(CopyValue(Items.GetValue(i), Map), i);
                }
                return Copy;
            }
            if (Value is IList List)
            {
                IList Copy = (IList)Activator.CreateInstance(T);
                foreach (object Item in List)
                {
                    Copy.Add(CopyValue(Item, Map));
                }
                return Copy;
            }
            if (T.IsValueType && T.Namespace == "UnityEngine")
            {
                return Value;
            }
            object Fresh = Activator.CreateInstance(T, true);
            CopyFields(Value, Fresh, Map);
            return Fresh;
        }

        internal static void Destroy(Object O)
        {
            if (O != null && !PendingDestroys.Contains(O))
            {
                PendingDestroys.Add(O);
            }
        }

        private static void DestroyPending()
        {
            if (PendingDestroys.Count == 0)
            {
                return;
            }
            Object[] Doomed = PendingDestroys.ToArray();
            PendingDestroys.Clear();
            foreach (Object O in Doomed)
            {
                if (O.IsDestroyed)
                {
                    continue;
                }
                // A Transform passed here matches none of the branches and is left alone without a
                // word; Unity logs an error saying that a Transform cannot be destroyed.
                if (O is GameObject Go)
                {
                    Go.Held = true;
                    Go.RefreshLive();
                    Go.transform.Attach(null);
                    MarkDestroyed(Go);
                }
                else if (O is Component C && !(C is Transform))
                {
                    MonoBehaviour Script = C as MonoBehaviour;
                    if (Script != null)
                    {
                        // A destroyed script gets OnDisable, and only if OnEnable was last sent,
                        // but never OnDestroy. Unity sends OnDestroy to a destroyed script whose
                        // object had been active.
                        SleepScript(Script);
                    }
                    C.IsDestroyed = true;
                    C.GameObjectValue.Components.Remove(C);
                }
                else if (!(O is Component))
                {
                    O.IsDestroyed = true;
                }
            }
            Objects.RemoveAll(Go => Go.IsDestroyed);
            Scripts.RemoveAll(S => S.IsDestroyed);
            BuiltIns.RemoveAll(C => C.IsDestroyed);
            Colliders.RemoveAll(C => C.IsDestroyed);
            Bodies.RemoveAll(B => B.IsDestroyed);
        }

        private static void MarkDestroyed(GameObject Go)
        {
            Go.IsDestroyed = true;
            Go.Live = false;
            foreach (Component C in Go.Components)
            {
                C.IsDestroyed = true;
            }
            foreach (Transform Child in Go.transform.Children)
            {
                MarkDestroyed(Child.GameObjectValue);
            }
        }
    }
}
