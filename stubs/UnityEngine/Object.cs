// Stand-in for the Unity engine's UnityEngine.Object: names, Unity's null comparison for destroyed
// objects, Instantiate, Destroy and DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed_;
        [NonSerialized] internal bool dontDestroy_;
        string name_;

        public virtual string name { get { return name_; } set { name_ = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed_;
            bool bNull = (object)b == null || b.destroyed_;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return o is Object && this == (Object)o; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject) return Prefab.Clone((GameObject)original);
            Component c = original as Component;
            if (c != null)
            {
                GameObject copy = Prefab.Clone(c.gameObject);
                return copy.components_[c.gameObject.components_.IndexOf(c)];
            }
            // Any other object comes back as itself, where Unity's Instantiate makes a copy.
            return original;
        }

        /// <summary>Destroys the object at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj) { Player.DestroyLater(obj); }

        public static void DestroyObject(Object obj) { Player.DestroyLater(obj); }

        /// <summary>
        /// allowDestroyingAssets is ignored: an asset is destroyed even when it is false, which
        /// Unity refuses.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Player.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null) go.dontDestroy_ = true;
        }
    }
}
