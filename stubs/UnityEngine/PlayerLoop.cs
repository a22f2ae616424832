// Stand-in for the Unity engine (not the engine): the frame step of its player loop, the circle
// colliders of its 2D physics (no solver), time, cloning and destroying. The host drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerLoop
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// One frame: Start then Update, coroutines, rigidbodies and contacts, OnRenderObject, then
        /// the destroys that are due and a scene load. Objects created during the frame join it next frame.
        /// </summary>
        public static void Step(float deltaTime = 1 / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            GameObject[] objects = scene.ToArray();
            foreach (var behaviour in Running(objects).Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Running(objects).Where(b => b.started))
                Send(behaviour, "Update");
            foreach (var behaviour in Running(objects))
                foreach (var routine in behaviour.coroutines.ToArray())
                    if (behaviour.coroutines.Contains(routine) && !routine.Value.MoveNext())
                        behaviour.coroutines.Remove(routine);
            // Physics and its contact messages run after Update and coroutines here, whereas Unity
            // runs its physics step before Update in each frame.
            Physics2D.Simulate(objects, deltaTime);
            Graphics.drawn.Clear();
            foreach (var behaviour in Running(objects))
                Send(behaviour, "OnRenderObject");
            foreach (var due in pendingDestroys.Where(d => d.Value <= Time.time).ToArray())
            {
                pendingDestroys.Remove(due);
                DestroyNow(due.Key);
            }
            Input.NextFrame();
            SceneManager.ApplyPendingLoad();
        }

        static IEnumerable<MonoBehaviour> Running(GameObject[] objects) =>
            objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => !b.destroyed && b.enabled);

        /// <summary>Calls the named method, public or private, of the behaviour's most derived class that has it.</summary>
        internal static object Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
            {
                for (Type type = behaviour.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                messages[(behaviour.GetType(), message)] = method;
            }
            if (method == null)
                return null;
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            // With DoNotWrapExceptions an exception from any message escapes Step and ends the
            // frame there, whereas Unity logs it and goes on with the other scripts.
            return method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToArray())
                if (!behaviour.destroyed)
                    Send(behaviour, message, argument);
        }

        internal static void SendToTree(GameObject root, string message)
        {
            foreach (var behaviour in root.components.OfType<MonoBehaviour>().ToArray())
                if (behaviour.enabled)
                    Send(behaviour, message);
            for (int i = 0; i < root.transform.childCount; i++)
                if (root.transform.GetChild(i).gameObject.activeSelf)
                    SendToTree(root.transform.GetChild(i).gameObject, message);
        }

        internal static void Destroy(Object obj, float delay) => pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));

        static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            obj.destroyed = true;
            if (obj is Component component)
            {
                // Destroying a single component sends it no OnDestroy here, unlike Unity.
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(behaviour, "OnDestroy");
            foreach (var part in gameObject.components)
                part.destroyed = true;
            while (gameObject.transform.childCount > 0)
            {
                var child = gameObject.transform.GetChild(0);
                child.SetParent(null);
                DestroyNow(child.gameObject);
            }
            gameObject.transform.SetParent(null);
            scene.Remove(gameObject);
        }

        /// <summary>Destroys every object of the scene at once, for a scene load.</summary>
        internal static void Clear()
        {
            foreach (var gameObject in scene.ToArray())
                DestroyNow(gameObject);
            pendingDestroys.Clear();
        }

        /// <summary>Copies the object with its components and children; references into the original point at the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, copies);
            copy.name = original.name + "(Clone)";
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Every declared instance field is copied, private unserialized ones too, where
                // Unity's Instantiate copies only serialized fields.
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        if (value is Object reference && copies.ContainsKey(reference))
                            value = copies[reference];
                        field.SetValue(pair.Value, value);
                    }
                if (pair.Key is Behaviour behaviour)
                    ((Behaviour)pair.Value).enabled = behaviour.enabled;
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.SetParent(parent);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            for (int i = 0; i < original.transform.childCount; i++)
                CloneTree(original.transform.GetChild(i).gameObject, copy.transform, copies);
            if (!original.activeSelf)
                copy.SetActive(false);
            return copy;
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>An impulse adds to the velocity at once; a force adds force times the frame's time (mass 1).</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    /// <summary>Every collider is a circle about its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 1;
        public bool isTrigger;

        /// <summary>The rigidbody of this object or of the nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t is object; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                        return body;
                return null;
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Collider2D[] colliders = new Collider2D[0];

        /// <summary>
        /// Pairs can only be added here, while Unity's third argument can turn a pair's collisions
        /// back on.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.UnionWith(new[] { (layer1, layer2), (layer2, layer1) });

        /// <summary>The nearest enabled collider on a layer of the mask that the ray meets within the distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~4)
        {
            direction.Normalize();
            var nearest = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var collider in colliders.Where(c => c && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector2 toOrigin = origin - (Vector2)collider.transform.position;
                float along = toOrigin.x * direction.x + toOrigin.y * direction.y;
                float outside = toOrigin.x * toOrigin.x + toOrigin.y * toOrigin.y - collider.radius * collider.radius;
                float discriminant = along * along - outside;
                if (outside > 0 && (along > 0 || discriminant < 0))
                    continue;
                float hitDistance = outside <= 0 ? 0 : -along - Mathf.Sqrt(discriminant);
                if (hitDistance <= distance && hitDistance < nearest.distance)
                    nearest = new RaycastHit2D { collider = collider, distance = hitDistance };
            }
            return nearest;
        }

        /// <summary>
        /// Moves each rigidbody by its velocity, then sends OnTriggerEnter2D/Exit2D (when either is a
        /// trigger) or OnCollisionEnter2D/Exit2D to both objects of each pair that starts or stops overlapping.
        /// </summary>
        internal static void Simulate(GameObject[] objects, float deltaTime)
        {
            var live = objects.Where(o => !o.destroyed).ToArray();
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            colliders = live.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D body = a.attachedRigidbody;
                    // Pairs are reported here even when neither collider has a rigidbody, which
                    // Unity does not do.
                    if (a.gameObject == b.gameObject || (body != null && body == b.attachedRigidbody)
                        || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)))
                        continue;
                    if (((Vector2)(a.transform.position - b.transform.position)).magnitude < a.radius + b.radius)
                        touching.Add(contacts.Contains((b, a)) ? (b, a) : (a, b));
                }
            foreach (var pair in touching.Where(p => !contacts.Contains(p)).ToArray())
                Notify(pair, "Enter2D");
            foreach (var pair in contacts.Where(p => !touching.Contains(p)).ToArray())
                Notify(pair, "Exit2D");
            contacts = touching;
        }

        /// <summary>
        /// Only Enter2D and Exit2D are sent here, while Unity also sends a Stay2D message each step
        /// that a pair keeps touching.
        /// </summary>
        static void Notify((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (self)
                    PlayerLoop.SendToObject(self.gameObject, trigger ? "OnTrigger" + phase : "OnCollision" + phase,
                        trigger ? (object)other : new Collision2D { collider = other });
        }
    }
}
