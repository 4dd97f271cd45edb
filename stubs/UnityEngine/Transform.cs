// Stand-in for the Unity engine's Transform: the parent and child hierarchy, positions, rotation
// and scale. World positions add up the parents' local positions (no rotation or scale applied).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parent_;
        [NonSerialized] internal List<Transform> children_ = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parent_; }
            set
            {
                if (parent_ == value) return;
                // As in Unity, the object keeps its place in the world.
                Vector3 world = position;
                Player.ChangeHierarchy(gameObject, () =>
                {
                    if (parent_ != null) parent_.children_.Remove(this);
                    parent_ = value;
                    if (value != null) value.children_.Add(this);
                });
                position = world;
            }
        }

        public int childCount { get { return children_.Count; } }

        public Transform GetChild(int index) { return children_[index]; }

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.children_.Find(c => c.gameObject.name == part && !c.destroyed_);
                if (current == null) return null;
            }
            return current;
        }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.position + localPosition; }
            set { localPosition = parent_ == null ? value : value - parent_.position; }
        }
    }
}
