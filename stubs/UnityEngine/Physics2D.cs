// Stand-in for Unity's API, written for this project: plain 2D physics, only what the player needs to walk, jump and land.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Holds(Vector2 point);

        /// <summary>The solid pieces of this collider that overlap the area.</summary>
        internal abstract IEnumerable<Bounds> Solids(Bounds area);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * MathF.Abs(scale.x), size.y * MathF.Abs(scale.y), 0f));
            }
        }

        internal override bool Holds(Vector2 point)
        {
            Bounds box = bounds;
            return point.x >= box.min.x && point.x <= box.max.x && point.y >= box.min.y && point.y <= box.max.y;
        }

        internal override IEnumerable<Bounds> Solids(Bounds area)
        {
            if (Physics2D.Overlap(bounds, area))
                yield return bounds;
        }
    }

    public class Rigidbody2D : Behaviour
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private const float Gravity = -9.81f, Step = 0.01f, Skin = 0.0001f;

        /// <summary>Walks the ray and returns the first collider, on a layer of the mask, that holds a point of it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<Collider2D> colliders = Engine.Live<Collider2D>().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0);
            // Points are sampled every 0.01 units, so a collider thinner than that can be missed;
            // Unity's cast is exact and also reports point, normal and distance.
            for (float travelled = 0f; travelled <= distance; travelled += Step)
                foreach (Collider2D collider in colliders)
                    if (collider.Holds(origin + direction * travelled))
                        return new RaycastHit2D { collider = collider };
            return default;
        }

        internal static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x - Skin && a.max.x > b.min.x + Skin && a.min.y < b.max.y - Skin && a.max.y > b.min.y + Skin;
        }

        /// <summary>Each body is lifted out of what it was moved into, then falls or rises with its velocity until it meets a collider.</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                // A body without a BoxCollider2D is skipped here and does not fall; Unity applies
                // gravity to it anyway.
                if (box == null)
                    continue;
                List<Collider2D> others = Engine.Live<Collider2D>().FindAll(c => c.gameObject != body.gameObject);
                for (int i = 0; i < 64 && LiftOut(box, others); i++)
                {
                }
                // Only velocity.y moves the body here; velocity.x is kept but never applied, where
                // Unity moves a body along both axes.
                body.velocity.y += Gravity * body.gravityScale * Time.fixedDeltaTime;
                float move = body.velocity.y * Time.fixedDeltaTime;
                int steps = (int)MathF.Ceiling(MathF.Abs(move) / 0.05f);
                for (int i = 0; i < steps; i++)
                {
                    body.transform.position += new Vector3(0f, move / steps);
                    List<Bounds> hits = Overlapping(box.bounds, others);
                    if (hits.Count == 0)
                        continue;
                    float edge = move < 0f ? float.MinValue : float.MaxValue;
                    foreach (Bounds hit in hits)
                        edge = move < 0f ? MathF.Max(edge, hit.max.y) : MathF.Min(edge, hit.min.y);
                    body.transform.position += new Vector3(0f, move < 0f ? edge - box.bounds.min.y : edge - box.bounds.max.y);
                    body.velocity.y = 0f;
                    break;
                }
            }
        }

        private static List<Bounds> Overlapping(Bounds area, List<Collider2D> colliders)
        {
            List<Bounds> found = new List<Bounds>();
            foreach (Collider2D collider in colliders)
                found.AddRange(collider.Solids(area));
            return found;
        }

        private static bool LiftOut(BoxCollider2D box, List<Collider2D> others)
        {
            Bounds body = box.bounds;
            foreach (Bounds solid in Overlapping(body, others))
            {
                float up = solid.max.y - body.min.y, left = body.max.x - solid.min.x, right = solid.max.x - body.min.x;
                if (up <= left && up <= right)
                    box.transform.position += new Vector3(0f, up);
                else
                    box.transform.position += new Vector3(left <= right ? -left : right, 0f);
                return true;
            }
            return false;
        }
    }
}
