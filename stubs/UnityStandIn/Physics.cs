// Stand-in for Unity's physics and mouse-over-collider messages (not Unity's code). Plain: colliders are their world
// bounds (axis-aligned, rotation ignored); Physics.Raycast tests a ray against them; a Rigidbody moves by velocity and
// gravity each frame; OnCollision…/OnTrigger… are sent while the bounds of a pair (one with a Rigidbody) begin, stay
// and end overlapping; OnMouseDown/Drag/Up/Over go to the collider under Input.mousePosition seen from Camera.main.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public partial struct Bounds
    {
        Vector3 m_Center, m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 min => m_Center - m_Extents;
        public Vector3 max => m_Center + m_Extents;

        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        /// <summary>Slab test: the distance along the ray where it enters the box (0 when it starts inside).</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public partial class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal bool Live => !destroyed && m_Enabled && gameObject != null && gameObject.activeInHierarchy;

        internal virtual bool Raycast(Ray ray, out float distance) => bounds.IntersectRay(ray, out distance);
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2 * WorldRadius));

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            distance = 0;
            if (disc < 0) return false;
            float sq = (float)Math.Sqrt(disc);
            float t = -b - sq;
            if (t < 0) t = -b + sq;
            if (t < 0) return false;
            distance = oc.sqrMagnitude <= r * r ? 0 : t;
            return true;
        }
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                // The velocity changes at once, while in Unity a force or impulse added to a body
                // takes effect at the next physics step.
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>
        /// Bodies move only by velocity, gravity and drag. Overlapping colliders get messages but
        /// are never pushed apart, unlike Unity's physics, which resolves contacts.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= Math.Max(0, 1 - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public partial class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public partial struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        /// <summary>Unity's built-in layers, then the project's named layers from 8 up, in the order first asked for.</summary>
        public static int NameToLayer(string name)
        {
            int i = names.IndexOf(name);
            if (i >= 0 || string.IsNullOrEmpty(name)) return i;
            while (names.Count < 8) names.Add("");
            if (names.Count >= 32) return -1;
            // A name that is not yet a layer becomes a new layer here, where Unity's NameToLayer
            // returns -1 for a name the project has not set up.
            names.Add(name);
            return names.Count - 1;
        }
    }

    public static partial class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;

        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
        static GameObject mouseOver, mousePressed;

        static Physics()
        {
            Host.Resetting += () =>
            {
                touching.Clear();
                mouseOver = mousePressed = null;
                gravity = new Vector3(0, -9.81f, 0);
                Cursor.visible = true;
            };
        }

        /// <summary>The live colliders (and, when asked, the bodies) of the active objects, in one pass.</summary>
        static List<Collider> Colliders(List<Rigidbody> bodies = null)
        {
            var found = new List<Collider>();
            foreach (GameObject go in Host.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.Live) found.Add(col);
                    else if (bodies != null && c is Rigidbody body && !body.destroyed) bodies.Add(body);
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, query);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Every collider on the mask that the ray enters within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
        {
            bool triggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
                // A collider whose box or sphere holds the ray's origin is hit at distance 0,
                // unlike Unity's Physics.Raycast, which does not detect colliders the ray starts
                // inside.
                if (c.Raycast(ray, out float d) && d <= maxDistance)
                {
                    // The normal is only the reversed ray direction, not the surface normal at the
                    // hit point that Unity reports.
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Once a frame after FixedUpdate: bodies move, contacts are reported, then the mouse messages.</summary>
        static partial void StepBodies()
        {
            var bodies = new List<Rigidbody>();
            List<Collider> all = Colliders(bodies);
            foreach (Rigidbody body in bodies)
            {
                body.Step(Time.fixedDeltaTime);
            }
            if (bodies.Count > 0 || touching.Count > 0) StepContacts(all);
            if (all.Count > 0 || mouseOver != null || mousePressed != null) StepMouse();
        }

        static void StepContacts(List<Collider> all)
        {
            var now = new HashSet<(Collider, Collider)>();
            List<Rigidbody> owner = all.Select(c => c.attachedRigidbody).ToList();
            List<Bounds> box = all.Select(c => c.bounds).ToList();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (owner[i] == null && owner[j] == null) continue;
                    if (owner[i] != null && owner[i] == owner[j]) continue;
                    if (box[i].Intersects(box[j])) now.Add((all[i], all[j]));
                }
            }
            foreach ((Collider a, Collider b) in touching.Keys.ToList())
            {
                if (now.Contains((a, b))) continue;
                touching.Remove((a, b));
                if (a.Live && b.Live) Report(a, b, "Exit");
            }
            foreach ((Collider a, Collider b) in now)
            {
                bool stay = touching.ContainsKey((a, b));
                touching[(a, b)] = true;
                Report(a, b, stay ? "Stay" : "Enter");
            }
        }

        static void Report(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase, b, SendMessageOptions.DontRequireReceiver);
                if (b.Live) b.gameObject.SendMessage("OnTrigger" + phase, a, SendMessageOptions.DontRequireReceiver);
                return;
            }
            Vector3 va = a.attachedRigidbody?.velocity ?? Vector3.zero, vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
            a.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va }, SendMessageOptions.DontRequireReceiver);
            if (b.Live) b.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb }, SendMessageOptions.DontRequireReceiver);
        }

        static void StepMouse()
        {
            Camera cam = Camera.main;
            GameObject over = null;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, DefaultRaycastLayers)) over = hit.collider.gameObject;
            if (mouseOver != over)
            {
                if (mouseOver != null) mouseOver.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                mouseOver = over;
                if (over != null) over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
            }
            if (over != null) over.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);

            if (Input.GetMouseButtonDown(0))
            {
                mousePressed = over;
                if (over != null) over.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (Input.GetMouseButton(0) && mousePressed != null)
            {
                mousePressed.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonUp(0) && mousePressed != null)
            {
                GameObject pressed = mousePressed;
                mousePressed = null;
                pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (pressed == over) pressed.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static partial class Host
    {
        /// <summary>A mouse click on the screen point (one world unit a pixel): press in one frame, release in the next.</summary>
        public static void MouseClick(Vector2 at, int button = 0)
        {
            Input.mousePosition = at;
            Input.SetMouseButton(button, true);
            Frame();
            Input.SetMouseButton(button, false);
            Frame();
        }

        /// <summary>A mouse drag: press at from, move to to over the given frames, release there.</summary>
        public static void MouseDrag(Vector2 from, Vector2 to, int frames = 10)
        {
            Input.mousePosition = from;
            Input.SetMouseButton(0, true);
            Frame();
            for (int i = 1; i <= frames; i++)
            {
                Input.mousePosition = Vector2.Lerp(from, to, (float)i / frames);
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
        }
    }
}
