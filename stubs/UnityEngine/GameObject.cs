// Stand-in for the Unity engine's GameObject: a named object in the scene (or in a loaded asset)
// with a Transform, components, a layer and an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components_ = new List<Component>();
        [NonSerialized] internal bool isAsset_;
        [NonSerialized] internal bool activeSelf_ = true;
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            isAsset_ = isAsset;
            Transform t = new Transform();
            t.gameObject_ = this;
            components_.Add(t);
            if (!isAsset) Player.Register(this);
        }

        public Transform transform { get { return (Transform)components_[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelf_; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelf_ && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            Player.ChangeHierarchy(this, () => activeSelf_ = value);
        }

        /// <summary>An active object of the scene with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.SceneObjects())
            {
                // Only the whole name is compared, so a name holding '/' is not followed as a
                // path, as Unity's Find follows it.
                if (go.name == name && go.activeInHierarchy && !go.destroyed_) return go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject_ = this;
            components_.Add(c);
            if (!isAsset_ && activeInHierarchy) Player.Activate(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components_)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed_) return c;
            }
            return null;
        }

        /// <summary>Calls the method on every behaviour here, with the value or, where it takes none, without.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Goes on quietly when no behaviour has the method, where Unity by default logs an
            // error, and does not skip an inactive object, to which Unity sends nothing.
            foreach (Component c in components_.ToArray())
            {
                if (c is MonoBehaviour && !Player.Send(c, methodName, value)) Player.Send(c, methodName);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }

        public Transform transform { get { return gameObject_.transform; } }

        public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject_.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;
        [NonSerialized] internal bool awoken_;
        [NonSerialized] internal bool started_;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (gameObject_ == null || gameObject_.isAsset_ || !gameObject_.activeInHierarchy) return;
                if (value) Player.Activate(this); else Player.Send(this, "OnDisable");
            }
        }
    }

    /// <summary>Nothing is drawn, so a particle system only keeps its settings.</summary>
    public class ParticleSystem : Component
    {
        public float startDelay;
    }

    /// <summary>Nothing collides here; the collider keeps its shape.</summary>
    public class CapsuleCollider : Component
    {
        public float radius;
        public float height;
        public int direction;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float depth;
    }
}
