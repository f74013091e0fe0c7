// Stand-in for the Unity engine's player loop: one scene, its clock, and the frame that runs
// Start, Update, Invoke and coroutines. Engine itself is not a Unity type: it is the host's handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public readonly MonoBehaviour Behaviour;
            public readonly string Method;
            public readonly float Time;

            public PendingInvoke(MonoBehaviour behaviour, string method, float time)
            {
                Behaviour = behaviour;
                Method = method;
                Time = time;
            }
        }

        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> sInvokes = new List<PendingInvoke>();
        internal static int sFrame;

        private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The scene's root objects, inactive ones too.
        /// </summary>
        public static IReadOnlyList<GameObject> Roots
        {
            get { return sRoots; }
        }

        /// <summary>
        /// Begins an empty scene with the clock at zero.
        /// </summary>
        public static void Reset()
        {
            sRoots.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sFrame = 0;
            Time.Reset();
        }

        /// <summary>
        /// Plays one frame of dt seconds: Start and Update, then due Invokes, then coroutines.
        /// </summary>
        public static void Frame(float dt)
        {
            sFrame++;
            Time.Advance(dt);

            foreach (MonoBehaviour behaviour in sBehaviours.ToArray())
            {
                if (!behaviour.mLive)
                    continue;

                if (!behaviour.mStarted)
                {
                    behaviour.mStarted = true;
                    Call(behaviour, "Start");
                    if (!behaviour.mLive)
                        continue;
                }
                // Only Start and Update are called here; FixedUpdate and LateUpdate, which Unity
                // also runs in its player loop, never run.
                Call(behaviour, "Update");
            }

            foreach (PendingInvoke invoke in sInvokes.ToArray())
            {
                if (invoke.Time > Time.timeSinceLevelLoad)
                    continue;

                sInvokes.Remove(invoke);
                if (!invoke.Behaviour.mDestroyed)
                    Call(invoke.Behaviour, invoke.Method);
            }

            foreach (Coroutine coroutine in sCoroutines.ToArray())
            {
                if (coroutine.Ready)
                    coroutine.Step();
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        #region LIFECYCLE
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.gameObject.activeInHierarchy)
                return;

            if (!behaviour.mAwoken)
            {
                behaviour.mAwoken = true;
                Call(behaviour, "Awake");
            }

            if (behaviour.enabled && !behaviour.mLive && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.mLive = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour behaviour, bool stopCoroutines)
        {
            if (stopCoroutines)
            {
                foreach (Coroutine coroutine in sCoroutines)
                {
                    if (coroutine.Owner == behaviour)
                        coroutine.mDone = true;
                }
            }

            if (behaviour.mLive)
            {
                behaviour.mLive = false;
                Call(behaviour, "OnDisable");
            }
        }

        internal static void Activate(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
                return;

            foreach (Component component in gameObject.mComponents.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                    Wake(behaviour);
            }

            foreach (Transform child in gameObject.transform.mChildren.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject gameObject)
        {
            foreach (Component component in gameObject.mComponents.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                    Sleep(behaviour, true);
            }

            foreach (Transform child in gameObject.transform.mChildren.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (!gameObject)
                return;

            if (gameObject.transform.parent != null)
                gameObject.transform.parent.mChildren.Remove(gameObject.transform);
            else
                sRoots.Remove(gameObject);

            DestroyTree(gameObject);
        }

        private static void DestroyTree(GameObject gameObject)
        {
            foreach (Component component in gameObject.mComponents)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Sleep(behaviour, true);
                    if (behaviour.mAwoken)
                        Call(behaviour, "OnDestroy");
                    sBehaviours.Remove(behaviour);
                }
                component.mDestroyed = true;
            }
            gameObject.mDestroyed = true;

            foreach (Transform child in gameObject.transform.mChildren)
            {
                DestroyTree(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a lifecycle method by name, whatever its access, as Unity does.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!sMethods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                sMethods[(type, name)] = method;
            }

            // An exception thrown by a script propagates out of Frame and skips the rest of that
            // frame, while Unity logs it and goes on with the other scripts. A method that isn't
            // found is skipped silently, while Unity logs an error for an Invoke target that
            // doesn't exist.
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
        #endregion

        #region COPY
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            GameObject copy = CopyTree(original, map, copies);
            copy.name = original.name + "(Clone)";

            // References into the copied hierarchy point at the copies, as Unity does.
            foreach (Component component in copies)
            {
                for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                            field.SetValue(component, mapped);
                    }
                }
            }

            copy.mActiveSelf = original.mActiveSelf;
            Activate(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.mActiveSelf = false;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;

            foreach (Component component in source.mComponents)
            {
                if (component is Transform)
                    continue;

                Component clone = component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.mAwoken = behaviour.mLive = behaviour.mStarted = false;
                    sBehaviours.Add(behaviour);
                }
                copy.mComponents.Add(clone);
                map[component] = clone;
                copies.Add(clone);
            }

            foreach (Transform child in source.transform.mChildren)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, copies);
                childCopy.transform.SetParent(copy.transform);
                childCopy.mActiveSelf = child.gameObject.mActiveSelf;
            }
            return copy;
        }
        #endregion

        internal static void Collect<T>(GameObject gameObject, List<T> found)
        {
            foreach (Component component in gameObject.mComponents)
            {
                if (component is T match)
                    found.Add(match);
            }

            foreach (Transform child in gameObject.transform.mChildren)
            {
                Collect(child.gameObject, found);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            timeSinceLevelLoad += dt;
            // Unlike Unity, where this follows wall-clock time, it advances only with the dt given
            // to Frame, so a frame costs no real time.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = 0;
            timeSinceLevelLoad = 0;
            // In Unity this counts from application start and does not go back to zero when a
            // scene loads; here Reset zeroes it along with the other clocks.
            realtimeSinceStartup = 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine: resumes a frame after "yield return null", after the seconds of a
    /// WaitForSeconds, or once the Coroutine it yielded has ended.
    /// </summary>
    public sealed class Coroutine
    {
        private readonly IEnumerator mRoutine;
        private object mWait;
        private float mResumeTime;
        private int mStepFrame;
        internal bool mDone;

        internal MonoBehaviour Owner { get; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            mRoutine = routine;
        }

        internal bool Ready
        {
            get
            {
                if (mDone || mStepFrame >= Engine.sFrame)
                    return false;
                if (mWait is WaitForSeconds)
                    return Time.timeSinceLevelLoad >= mResumeTime;
                if (mWait is Coroutine inner)
                    return inner.mDone;
                // Any other yielded value, an IEnumerator or a WaitForEndOfFrame included, only
                // waits one frame here. Unity runs a yielded IEnumerator as a nested coroutine and
                // resumes once it has ended.
                return true;
            }
        }

        internal void Step()
        {
            mStepFrame = Engine.sFrame;
            if (!mRoutine.MoveNext())
            {
                mDone = true;
                return;
            }

            mWait = mRoutine.Current;
            if (mWait is WaitForSeconds wait)
                mResumeTime = Time.timeSinceLevelLoad + wait.mSeconds;
        }
    }
}
