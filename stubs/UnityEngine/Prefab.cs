// Stand-in for the Unity engine's prefabs and their serialisation. A prefab is a text file, one
// line an object: "path/below/root: Component Component ...". The first line names the root. The
// word "inactive" makes the object start inactive; a last path part "Name[3]" makes three objects
// Name[0], Name[1], Name[2] for an array field called Name. After building, every null public field
// of type GameObject, Component, or an array or List of those, in the game's components is filled
// with the object of that name below the component, or else with a blank child of that name
// carrying the field's type.
// Clone copies a hierarchy as Instantiate does and re-points references inside it to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Prefab
    {
        static Dictionary<string, Type> types_ = new Dictionary<string, Type>();

        /// <summary>Builds the asset that a prefab file describes; it is not part of the scene until instantiated.</summary>
        public static GameObject Load(string text, string name)
        {
            GameObject root = null;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                string[] words = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                List<GameObject> targets = new List<GameObject>();
                if (root == null)
                {
                    root = new GameObject(path, true);
                    targets.Add(root);
                }
                else
                {
                    Transform parent = root.transform;
                    string[] parts = path.Split('/');
                    for (int i = 0; i < parts.Length - 1; i++) parent = Child(parent, parts[i]);
                    string last = parts[parts.Length - 1];
                    int bracket = last.IndexOf('[');
                    if (bracket < 0) targets.Add(Child(parent, last).gameObject);
                    else
                    {
                        int count = int.Parse(last.Substring(bracket + 1, last.IndexOf(']') - bracket - 1));
                        for (int i = 0; i < count; i++) targets.Add(Child(parent, last.Substring(0, bracket) + "[" + i + "]").gameObject);
                    }
                }
                foreach (GameObject target in targets)
                {
                    foreach (string word in words)
                    {
                        if (word == "inactive") target.activeSelf_ = false;
                        else if (target.GetComponent(FindType(word)) == null) target.AddComponent(FindType(word));
                    }
                }
            }
            if (root == null) root = new GameObject(name, true);
            foreach (GameObject go in Player.Subtree(root).ToArray())
            {
                foreach (Component c in go.components_.ToArray()) Fill(c, 0);
            }
            return root;
        }

        static Transform Child(Transform parent, string name)
        {
            Transform child = parent.FindChild(name);
            if (child != null) return child;
            GameObject go = new GameObject(name, parent.gameObject.isAsset_);
            go.transform.parent = parent;
            return go.transform;
        }

        static Type FindType(string name)
        {
            Type type;
            if (types_.TryGetValue(name, out type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            if (type == null) throw new ArgumentException("no component type named " + name);
            types_[name] = type;
            return type;
        }

        static bool IsReference(Type type) { return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type); }

        /// <summary>Fills the null object fields of one of the game's components, as the serialised prefab would.</summary>
        static void Fill(Component c, int depth)
        {
            if (c.GetType().Assembly == typeof(Prefab).Assembly || depth > 6) return;
            foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(c) != null) continue;
                Type type = field.FieldType;
                if (IsReference(type))
                {
                    field.SetValue(c, Reference(c, field.Name, type, depth));
                }
                else if (type.IsArray && IsReference(type.GetElementType()))
                {
                    List<Object> items = Elements(c, field.Name, type.GetElementType(), depth);
                    Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    field.SetValue(c, array);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsReference(type.GetGenericArguments()[0]))
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (Object item in Elements(c, field.Name, type.GetGenericArguments()[0], depth)) list.Add(item);
                    field.SetValue(c, list);
                }
            }
        }

        static Object Reference(Component c, string name, Type type, int depth)
        {
            GameObject found = Find(c.gameObject, name);
            bool made = found == null;
            if (made)
            {
                found = new GameObject(name, true);
                found.transform.parent = c.transform;
            }
            return As(found, type, made, depth);
        }

        static List<Object> Elements(Component c, string name, Type type, int depth)
        {
            List<Object> items = new List<Object>();
            GameObject found;
            while ((found = Find(c.gameObject, name + "[" + items.Count + "]")) != null)
            {
                items.Add(As(found, type, false, depth));
            }
            return items;
        }

        static Object As(GameObject go, Type type, bool made, int depth)
        {
            if (type == typeof(GameObject)) return go;
            Component component = go.GetComponent(type);
            if (component != null) return component;
            component = go.AddComponent(type);
            if (made) Fill(component, depth + 1);
            return component;
        }

        static GameObject Find(GameObject from, string name)
        {
            return Player.Subtree(from).Skip(1).FirstOrDefault(o => o.name == name);
        }

        /// <summary>Copies a hierarchy with its components, as Instantiate does.</summary>
        public static GameObject Clone(GameObject original)
        {
            List<GameObject> sources = Player.Subtree(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject source in sources)
            {
                GameObject copy = new GameObject(source == original ? source.name + "(Clone)" : source.name, true);
                copy.layer = source.layer;
                copy.activeSelf_ = source.activeSelf_;
                map[source] = copy;
                map[source.transform] = copy.transform;
                if (source != original) copy.transform.parent = (Transform)map[source.transform.parent];
                foreach (Component c in source.components_.Skip(1))
                {
                    Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                    added.gameObject_ = copy;
                    copy.components_.Add(added);
                    map[c] = added;
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            GameObject result = (GameObject)map[original];
            foreach (GameObject source in sources)
            {
                GameObject copy = (GameObject)map[source];
                copy.isAsset_ = false;
                Player.Register(copy);
            }
            foreach (GameObject source in sources)
            {
                GameObject copy = (GameObject)map[source];
                if (!copy.activeInHierarchy) continue;
                foreach (Component c in copy.components_.ToArray()) Player.Activate(c);
            }
            return result;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Prefab).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Attribute.IsDefined(field, typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    // Of the game's own types only public fields are copied, so a private field
                    // marked SerializeField keeps what the constructor gave it, where Unity's
                    // Instantiate copies it.
                    if (!engine && !field.IsPublic) continue;
                    field.SetValue(to, Map(field.GetValue(from), map));
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (obj != null) return map.ContainsKey(obj) ? map[obj] : obj;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            // Any other object, such as an instance of a serializable class, is shared by original
            // and copy, where Unity's Instantiate gives the copy its own instance.
            return value;
        }
    }
}
