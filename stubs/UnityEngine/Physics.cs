// Stand-in for the Unity engine, written from the calls that src/ makes (see README.md): colliders as
// axis-aligned boxes, rigidbodies that move by their velocity, line casts and trigger entries. No real
// physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        /// <summary>
        /// The middle and the half size of the collider's box; the box ignores rotation.
        /// </summary>
        internal abstract Vector3 Middle { get; }
        internal abstract Vector3 Half { get; }

        internal bool Overlaps(Collider other, int skipAxis = -1, float margin = 0f)
        {
            for (int k = 0; k < 3; k++)
            {
                if (k != skipAxis && Math.Abs(Middle[k] - other.Middle[k]) >= Half[k] + other.Half[k] - margin)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 Middle => transform.position + center;
        internal override Vector3 Half => size * 0.5f;
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// When false, other controllers' moves pass through this one.
        /// </summary>
        public bool detectCollisions = true;

        internal override Vector3 Middle => transform.position + center;
        internal override Vector3 Half => new Vector3(radius, height * 0.5f, radius);

        /// <summary>
        /// Moves the object by motion, one axis after the other, stopping along each axis where its box
        /// meets a solid collider of another object. A collider it already stands inside doesn't stop it.
        /// </summary>
        public void Move(Vector3 motion)
        {
            const float margin = 1e-3f;
            List<Collider> solids = Physics.Colliders().Where(c => !c.isTrigger && c.transform.root != transform.root
                && !(c is CharacterController controller && !controller.detectCollisions)).ToList();
            for (int k = 0; k < 3; k++)
            {
                float step = motion[k];
                foreach (Collider solid in solids.Where(s => Overlaps(s, k, margin)))
                {
                    float gap = Math.Abs(Middle[k] - solid.Middle[k]) - Half[k] - solid.Half[k];
                    if (gap > -margin && step * (solid.Middle[k] - Middle[k]) > 0f && Math.Abs(step) > gap)
                    {
                        step = Math.Sign(step) * Math.Max(gap, 0f);
                    }
                }
                Vector3 position = transform.position;
                position[k] += step;
                transform.position = position;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public static class Physics
    {
        private static readonly HashSet<(int, int)> _ignored = new HashSet<(int, int)>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The project's layer collision matrix: colliders on these two layers never meet.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) => _ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        /// <summary>
        /// True when the segment meets the box of an active collider on a layer in the mask.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) =>
            Colliders().Any(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Crosses(start, end, c));

        internal static List<Collider> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

        private static bool Crosses(Vector3 start, Vector3 end, Collider collider)
        {
            float enter = 0f, exit = 1f;
            for (int k = 0; k < 3; k++)
            {
                float min = collider.Middle[k] - collider.Half[k], max = collider.Middle[k] + collider.Half[k];
                float d = end[k] - start[k];
                if (Math.Abs(d) < 1e-7f)
                {
                    if (start[k] < min || start[k] > max)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min - start[k]) / d, t2 = (max - start[k]) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit;
        }

        /// <summary>
        /// Moves rigidbodies by their velocity, then sends OnTriggerEnter to both objects of each pair whose
        /// boxes began to overlap this frame, where one is a trigger and one moves.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b).ToList())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Colliders();
            var touching = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    int low = Math.Min(a.gameObject.layer, b.gameObject.layer), high = Math.Max(a.gameObject.layer, b.gameObject.layer);
                    if ((a.isTrigger || b.isTrigger) && (Moves(a) || Moves(b)) && a.transform.root != b.transform.root
                        && !_ignored.Contains((low, high)) && a.Overlaps(b) && touching.Add((a, b)) && !_touching.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            _touching = touching;
            foreach ((Collider a, Collider b) in entered)
            {
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
        }

        internal static void Reset() => _touching.Clear();

        private static bool Moves(Collider collider) =>
            collider.GetComponent<Rigidbody>() != null || collider.GetComponent<CharacterController>() != null;

        private static void Enter(Collider self, Collider other)
        {
            foreach (Behaviour behaviour in self.gameObject.components.OfType<Behaviour>().ToList())
            {
                Engine.Send(behaviour, "OnTriggerEnter", other);
            }
        }
    }
}
