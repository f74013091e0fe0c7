// Stand-in for the Unity engine: GameObjects, components and the transform hierarchy of one
// scene. Activation, enabling and destruction call the scripts' lifecycle methods as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// False for null and for destroyed objects, so "if (Tooltip)" works as in Unity.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.mDestroyed;
        }

        /// <summary>
        /// Copies a GameObject with its components and children.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here: passing a component throws an
            // InvalidCastException. Unity copies the component's whole GameObject and returns the
            // copy's matching component.
            return (T)(Object)Engine.Copy((GameObject)(Object)original);
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once and only GameObjects are accepted. Unity delays it until
            // after the current frame's Update loop and can also destroy a single component.
            Engine.Destroy((GameObject)obj);
        }

        /// <summary>
        /// Every component of that type in the scene, inactive ones too.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Unity's FindObjectsOfType<T>() skips inactive objects unless asked to include them.
            List<T> found = new List<T>();
            foreach (GameObject root in Engine.Roots)
            {
                Engine.Collect(root, found);
            }
            return found.ToArray();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            mComponents.Add(transform);
            Engine.sRoots.Add(this);
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == mActiveSelf)
                return;

            mActiveSelf = value;
            if (value)
                Engine.Activate(this);
            else
                Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in mComponents)
            {
                if (component is T found)
                    return found;
            }
            return default(T);
        }

        /// <summary>
        /// Searches this object and its active children, as Unity does by default.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);

            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            mComponents.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.sBehaviours.Add(behaviour);
                if (activeInHierarchy)
                    Engine.Wake(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            // Every field is copied as is, references included, so a list is shared by the
            // original and its copy. Unity copies through serialization, which gives the copy its
            // own serialized lists.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        /// <summary>
        /// Enabling or disabling a behaviour on an active object calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (value == mEnabled)
                    return;

                mEnabled = value;
                if (this is MonoBehaviour behaviour && gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value)
                        Engine.Wake(behaviour);
                    else
                        Engine.Sleep(behaviour, false);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mLive;
        internal bool mStarted;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.sCoroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Calls the named method of this behaviour after the given seconds.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.sInvokes.Add(new Engine.PendingInvoke(this, methodName, Time.timeSinceLevelLoad + time));
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        /// <summary>
        /// Local position, rotation and scale are kept unchanged. Unity's one-argument SetParent
        /// keeps the world pose instead and adjusts the local values.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool wasActive = gameObject.activeInHierarchy;

            if (mParent != null)
                mParent.mChildren.Remove(this);
            else
                Engine.sRoots.Remove(gameObject);

            mParent = newParent;

            if (mParent != null)
                mParent.mChildren.Add(this);
            else
                Engine.sRoots.Add(gameObject);

            if (gameObject.activeInHierarchy && !wasActive)
                Engine.Activate(gameObject);
            else if (!gameObject.activeInHierarchy && wasActive)
                Engine.Deactivate(gameObject);
        }
    }
}
