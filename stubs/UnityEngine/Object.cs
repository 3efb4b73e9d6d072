// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// a plain headless engine written for this project, not Unity. The frame loop lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject (or a component's GameObject) by building its prefab description again;
        /// a placeholder made without one is copied as the same components.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = PrefabBuilder.Build(source.source ?? PrefabBuilder.Describe(source), parent, true);
            copy.name = source.name + "(Clone)";
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            (copy as GameObject ?? (copy as Component).gameObject).transform.localPosition = position;
            return copy;
        }

        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj) => ((obj as GameObject) ?? (obj as Component).gameObject).transform.root.gameObject.keep = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;
        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal System.Text.Json.Nodes.JsonObject source;
        internal bool keep, isAsset;
        internal bool active = true;
        public RectTransform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            Engine.ChangeHierarchy(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component => AddComponent(typeof(T)) as T;
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (!activeInHierarchy) return component;
            PrefabBuilder.FillPlaceholders(new[] { component });
            Engine.Activate(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public RectTransform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var co in coroutines.Where(c => c.root == routine).ToList()) co.Stop(); }
        public void StopCoroutine(Coroutine co) => co?.Stop();
        public void StopAllCoroutines() { foreach (var co in coroutines.ToList()) co.Stop(); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class Header : Attribute { public Header(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class Range : Attribute { public Range(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute { public string fileName, menuName; public int order; }

    public class ScriptableObject : Object { }
}
