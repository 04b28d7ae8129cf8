// Stand-in for Unity's object model: Object, GameObject, Component, Transform, the behaviours and
// the inspector attributes. Written from what the game's scripts call, so that they build and run
// without the engine; the host (example/ and the tests) drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_Destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a_Left, Object a_Right)
        {
            bool leftNull = (object)a_Left == null || a_Left.m_Destroyed;
            bool rightNull = (object)a_Right == null || a_Right.m_Destroyed;
            return leftNull || rightNull ? leftNull && rightNull : ReferenceEquals(a_Left, a_Right);
        }

        public static bool operator !=(Object a_Left, Object a_Right)
        {
            return !(a_Left == a_Right);
        }

        /// <summary>
        /// Unlike Unity, whose Equals treats a destroyed object as equal to null just as == does,
        /// this stub compares references only, so a destroyed object's Equals(null) is false.
        /// </summary>
        public override bool Equals(object a_Other)
        {
            return ReferenceEquals(this, a_Other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T a_Original) where T : Object
        {
            return Copy(a_Original, null);
        }

        public static T Instantiate<T>(T a_Original, Vector3 a_Position, Quaternion a_Rotation) where T : Object
        {
            return Copy(a_Original, a_Root =>
            {
                a_Root.position = a_Position;
                a_Root.rotation = a_Rotation;
            });
        }

        public static void Destroy(Object a_Object)
        {
            // The cast throws InvalidCastException for a Component or asset here, whereas Unity's
            // Destroy also removes a single component or destroys an asset.
            EngineHost.s_Doomed.Add((GameObject)a_Object);
        }

        public static void DontDestroyOnLoad(Object a_Object)
        {
            ((GameObject)a_Object).m_Kept = true;
        }

        /// <summary>
        /// Live objects of type T on active objects, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return EngineHost.Live<T>().ToArray();
        }

        /// <summary>
        /// Copies an asset, or the whole hierarchy of a GameObject or Component with its serialized
        /// fields: references inside the hierarchy point to the copies, all others stay.
        /// </summary>
        static T Copy<T>(T a_Original, Action<Transform> a_Place) where T : Object
        {
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = a_Original is Component component ? component.gameObject : a_Original as GameObject;
            if (root == null)
            {
                copies[a_Original] = Activator.CreateInstance(a_Original.GetType());
            }
            else
            {
                CopyTree(root, null, copies);
            }
            foreach (KeyValuePair<object, object> pair in copies)
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            if (root != null)
            {
                GameObject rootCopy = (GameObject)copies[root];
                a_Place?.Invoke(rootCopy.transform);
                if (!EngineHost.s_Loading)
                {
                    EngineHost.WakeTree(rootCopy);
                }
            }
            return (T)copies[a_Original];
        }

        static void CopyTree(GameObject a_Original, Transform a_Parent, Dictionary<object, object> a_Copies)
        {
            // Copies keep the original's name, since CopyFields copies the public name field as
            // well, while Unity gives the instantiated root a "(Clone)" suffix.
            GameObject copy = new GameObject(a_Original.name);
            copy.transform.m_Parent = a_Parent;
            a_Parent?.m_Children.Add(copy.transform);
            a_Copies[a_Original] = copy;
            a_Copies[a_Original.transform] = copy.transform;
            foreach (Component component in a_Original.m_Components.GetRange(1, a_Original.m_Components.Count - 1))
            {
                a_Copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in a_Original.transform.m_Children)
            {
                CopyTree(child.gameObject, copy.transform, a_Copies);
            }
        }

        static void CopyFields(object a_From, object a_To, Dictionary<object, object> a_Copies)
        {
            for (Type type = a_From.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(a_To, CopyValue(field.GetValue(a_From), a_Copies));
                    }
                }
            }
        }

        static object CopyValue(object a_Value, Dictionary<object, object> a_Copies)
        {
            if (a_Value is Object || a_Value == null)
            {
                return a_Value != null && a_Copies.TryGetValue(a_Value, out object copy) ? copy : a_Value;
            }
            Type type = a_Value.GetType();
            if (a_Value is IList list && type.IsGenericType)
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    listCopy.Add(CopyValue(item, a_Copies));
                }
                return listCopy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(a_Value, copy, a_Copies);
                return copy;
            }
            return a_Value;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [SerializeField] bool m_Active = true;
        internal bool m_Prefab;
        internal bool m_Kept;
        internal List<Component> m_Components = new List<Component>();

        public GameObject(string a_Name)
        {
            name = a_Name;
            EngineHost.s_Objects.Add(this);
            Attach(new Transform());
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)m_Components[0]; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// In the running scene: not destroyed, and not part of a prefab the host built.
        /// </summary>
        internal bool live { get { return !m_Destroyed && (transform.m_Parent == null ? !m_Prefab : transform.m_Parent.gameObject.live); } }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// affected behaviours and wakes those activated for the first time.
        /// </summary>
        public void SetActive(bool a_Value)
        {
            m_Active = a_Value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = (T)Attach(new T());
            if (!EngineHost.s_Loading && live && activeInHierarchy && component is Behaviour behaviour)
            {
                EngineHost.Wake(behaviour);
            }
            return component;
        }

        internal Component Attach(Component a_Component)
        {
            a_Component.m_GameObject = this;
            m_Components.Add(a_Component);
            return a_Component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Inactive objects are searched too in this stub; Unity's GetComponentInChildren without
        /// arguments skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.m_Children)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        /// <summary>
        /// A tag no object carries gives null here even if it is not defined, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string a_Tag)
        {
            return EngineHost.s_Objects.Find(a_Object => a_Object.tag == a_Tag && a_Object.live && a_Object.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    /// <summary>
    /// A component that gets the engine's callbacks (Awake, Start, Update...).
    /// </summary>
    public class Behaviour : Component
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine up to its first yield now, then once a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator a_Routine)
        {
            Coroutine coroutine = new Coroutine { m_Owner = this, m_Routine = a_Routine, m_Frame = EngineHost.s_Frame };
            EngineHost.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine a_Coroutine)
        {
            a_Coroutine.m_Done = true;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Set by a camera's brain: the rotation is kept in world space, whatever the parent does.
        /// </summary>
        internal bool m_HoldsRotation;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 position
        {
            // The parent's localScale plays no part here, so world positions under a scaled parent
            // differ from Unity, which applies the parent's scale.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_Parent.rotation * m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null || m_HoldsRotation ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null || m_HoldsRotation ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>
        /// Setting the parent keeps the world pose.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                value?.m_Children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

        public void LookAt(Transform a_Target)
        {
            LookAt(a_Target.position, Vector3.up);
        }

        public void LookAt(Vector3 a_WorldPosition, Vector3 a_WorldUp)
        {
            rotation = Quaternion.LookRotation(a_WorldPosition - position, a_WorldUp);
        }

        public void RotateAround(Vector3 a_Point, Vector3 a_Axis, float a_Angle)
        {
            Quaternion turn = Quaternion.AngleAxis(a_Angle, a_Axis);
            position = a_Point + turn * (position - a_Point);
            rotation = turn * rotation;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string a_Header)
        {
        }
    }

    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int a_MinLines, int a_MaxLines)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored and AddComponent adds nothing for it, unlike Unity, which adds the
        /// required component automatically.
        /// </summary>
        public RequireComponent(Type a_Type)
        {
        }
    }
}
