// Stand-in for Unity's built-in components (physics, navigation, animation, camera, mesh and UI)
// and for the Cinemachine package, written from what the game's scripts call. The level is flat
// and open: the ground is the plane y = 0, colliders are spheres and agents walk straight.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
    }

    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask a_Mask)
        {
            return a_Mask.m_Mask;
        }

        public static implicit operator LayerMask(int a_Mask)
        {
            return new LayerMask { m_Mask = a_Mask };
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The enabled colliders on the mask's layers that reach into the sphere.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 a_Position, float a_Radius, int a_LayerMask)
        {
            return Colliders().FindAll(a_Collider => (a_LayerMask & 1 << a_Collider.gameObject.layer) != 0
                && Vector3.Distance(a_Collider.transform.position, a_Position) <= a_Radius + a_Collider.radius).ToArray();
        }

        static List<Collider> Colliders()
        {
            return EngineHost.Live<Collider>().FindAll(a_Collider => a_Collider.enabled);
        }

        /// <summary>
        /// Moves the bodies by their velocity, stops them on the ground, and tells both objects when
        /// a trigger and a collider on a body start or stop overlapping.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in EngineHost.Live<Rigidbody>().FindAll(a_Body => !a_Body.isKinematic))
            {
                Vector3 position = body.transform.position + body.velocity * Time.deltaTime;
                if (position.y < 0)
                {
                    position.y = 0;
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                }
                body.transform.position = position;
            }
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.FindAll(a_Collider => a_Collider.isTrigger))
            {
                foreach (Collider other in colliders)
                {
                    if (other.gameObject != trigger.gameObject && other.GetComponent<Rigidbody>() != null
                        && Vector3.Distance(other.transform.position, trigger.transform.position) <= other.radius + trigger.radius)
                    {
                        touching.Add((trigger, other));
                    }
                }
            }
            foreach ((Collider, Collider) pair in touching)
            {
                if (!s_Touching.Contains(pair))
                {
                    Touch(pair, "OnTriggerEnter");
                }
            }
            foreach ((Collider, Collider) pair in s_Touching)
            {
                if (!touching.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
                {
                    Touch(pair, "OnTriggerExit");
                }
            }
            s_Touching = touching;
        }

        static void Touch((Collider, Collider) a_Pair, string a_Message)
        {
            EngineHost.SendAll(a_Pair.Item1.gameObject, a_Message, a_Pair.Item2);
            EngineHost.SendAll(a_Pair.Item2.gameObject, a_Message, a_Pair.Item1);
        }
    }

    /// <summary>
    /// Keeps its parameters. A trigger tied by the host to an animation event calls that method of
    /// the object's scripts on the next frame.
    /// </summary>
    public class Animator : Behaviour
    {
        [SerializeField] Dictionary<string, string> m_Events = new Dictionary<string, string>();
        Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        List<(string, int)> m_Fired = new List<(string, int)>();

        public void AddEvent(string a_Trigger, string a_Method)
        {
            m_Events[a_Trigger] = a_Method;
        }

        public object GetParameter(string a_Name)
        {
            return m_Parameters.GetValueOrDefault(a_Name);
        }

        public void SetTrigger(string a_Name)
        {
            m_Parameters[a_Name] = true;
            if (m_Events.TryGetValue(a_Name, out string method))
            {
                m_Fired.Add((method, EngineHost.s_Frame));
            }
        }

        public void SetBool(string a_Name, bool a_Value)
        {
            m_Parameters[a_Name] = a_Value;
        }

        public void SetFloat(string a_Name, float a_Value)
        {
            m_Parameters[a_Name] = a_Value;
        }

        public void SetLayerWeight(int a_Layer, float a_Weight)
        {
            m_Parameters["layer " + a_Layer] = a_Weight;
        }

        internal void FireEvents()
        {
            foreach ((string, int) fired in m_Fired.FindAll(a_Fired => a_Fired.Item2 < EngineHost.s_Frame))
            {
                m_Fired.Remove(fired);
                EngineHost.SendAll(gameObject, fired.Item1);
            }
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;
        public Vector3[] normals;

        /// <summary>
        /// Each vertex gets the normalized sum of the normals of its triangles.
        /// </summary>
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i < triangles.Length; i += 3)
            {
                Vector3 first = vertices[triangles[i]];
                Vector3 face = Vector3.Cross(vertices[triangles[i + 1]] - first, vertices[triangles[i + 2]] - first);
                for (int corner = i; corner < i + 3; corner++)
                {
                    normals[triangles[corner]] += face;
                }
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight toward its destination at its speed, facing where it goes, and stops within
    /// stoppingDistance.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 m_Destination;
        bool m_HasPath;

        public bool SetDestination(Vector3 a_Target)
        {
            m_Destination = a_Target;
            m_HasPath = true;
            return true;
        }

        void Update()
        {
            Vector3 way = m_Destination - transform.position;
            way.y = 0;
            if (m_HasPath && way.magnitude > stoppingDistance)
            {
                transform.rotation = Quaternion.LookRotation(way);
                transform.position += way.normalized * Math.Min(speed * Time.deltaTime, way.magnitude);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Behaviour
    {
        public int Priority = 10;
        public Transform m_LookAt;
    }

    /// <summary>
    /// Drives its camera from the live virtual camera, the one with the highest Priority: while
    /// that one has a target the camera faces it, otherwise the camera keeps its world heading.
    /// </summary>
    public class CinemachineBrain : Behaviour
    {
        public CinemachineVirtualCamera ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCamera live = null;
                foreach (CinemachineVirtualCamera virtualCamera in EngineHost.Live<CinemachineVirtualCamera>())
                {
                    if (live == null || virtualCamera.Priority > live.Priority)
                    {
                        live = virtualCamera;
                    }
                }
                return live;
            }
        }

        void Awake()
        {
            Quaternion heading = transform.rotation;
            transform.m_HoldsRotation = true;
            transform.rotation = heading;
        }

        void LateUpdate()
        {
            CinemachineVirtualCamera live = ActiveVirtualCamera;
            if (live != null && live.m_LookAt != null)
            {
                transform.LookAt(live.m_LookAt);
            }
        }
    }
}
