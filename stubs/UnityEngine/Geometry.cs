// Part of the engine stand-in: overlap and ray tests for the plain physics (sphere, axis-aligned box, upright capsule).
namespace UnityEngine
{
    internal enum ShapeKind { Sphere, Box, Capsule }

    // Sphere: center + radius. Box: axis-aligned, center + halfExtents.
    // Capsule: upright, the segment center -/+ (0, halfHeight, 0) (caps excluded, never negative) swept by radius.
    internal struct Shape
    {
        public ShapeKind kind;
        public Vector3 center;
        public float radius;
        public float halfHeight;
        public Vector3 halfExtents;
    }

    internal static class Geometry
    {
        // ---- overlap (touching counts) ----

        public static bool Overlap(Shape a, Shape b)
        {
            if (a.kind > b.kind) { Shape t = a; a = b; b = t; } // order: Sphere < Box < Capsule
            switch (a.kind)
            {
                case ShapeKind.Sphere:
                    switch (b.kind)
                    {
                        case ShapeKind.Sphere:
                        {
                            float r = a.radius + b.radius;
                            return (a.center - b.center).sqrMagnitude <= r * r;
                        }
                        case ShapeKind.Box:
                            return SqrDistanceToBox(b, a.center) <= a.radius * a.radius;
                        default:
                        {
                            float r = a.radius + b.radius;
                            return SqrDistanceToSegment(b, a.center) <= r * r;
                        }
                    }
                case ShapeKind.Box:
                    if (b.kind == ShapeKind.Box)
                    {
                        return Abs(a.center.x - b.center.x) <= a.halfExtents.x + b.halfExtents.x
                            && Abs(a.center.y - b.center.y) <= a.halfExtents.y + b.halfExtents.y
                            && Abs(a.center.z - b.center.z) <= a.halfExtents.z + b.halfExtents.z;
                    }
                    else
                    {
                        // Upright segment vs box: the squared distance splits into a horizontal part
                        // (axis point to the box's xz rectangle) and a vertical part (gap between the y ranges).
                        float dx = Outside(b.center.x, a.center.x, a.halfExtents.x);
                        float dz = Outside(b.center.z, a.center.z, a.halfExtents.z);
                        float h = HalfHeight(b);
                        float dy = IntervalGap(b.center.y - h, b.center.y + h,
                                               a.center.y - a.halfExtents.y, a.center.y + a.halfExtents.y);
                        return dx * dx + dy * dy + dz * dz <= b.radius * b.radius;
                    }
                default:
                {
                    // capsule - capsule: horizontal distance of the axes and vertical gap of the segments
                    float dx = a.center.x - b.center.x, dz = a.center.z - b.center.z;
                    float ha = HalfHeight(a), hb = HalfHeight(b);
                    float dy = IntervalGap(a.center.y - ha, a.center.y + ha, b.center.y - hb, b.center.y + hb);
                    float r = a.radius + b.radius;
                    return dx * dx + dy * dy + dz * dz <= r * r;
                }
            }
        }

        public static bool Contains(Shape s, Vector3 p)
        {
            switch (s.kind)
            {
                case ShapeKind.Sphere: return (p - s.center).sqrMagnitude <= s.radius * s.radius;
                case ShapeKind.Box:
                    return Abs(p.x - s.center.x) <= s.halfExtents.x
                        && Abs(p.y - s.center.y) <= s.halfExtents.y
                        && Abs(p.z - s.center.z) <= s.halfExtents.z;
                default: return SqrDistanceToSegment(s, p) <= s.radius * s.radius;
            }
        }

        // ---- ray ----

        // Distance along the normalized direction to the first surface point, within maxDistance.
        // A zero direction never hits; a ray starting inside (or on) the shape returns false.
        public static bool Ray(Shape s, Vector3 origin, Vector3 direction, float maxDistance, out float distance)
        {
            distance = 0f;
            float len = direction.magnitude;
            if (!(len > 1e-12f) || float.IsInfinity(len)) return false;
            Vector3 d = direction / len;
            if (Contains(s, origin)) return false;

            float t;
            bool hit;
            switch (s.kind)
            {
                case ShapeKind.Sphere: hit = RaySphere(s.center, s.radius, origin, d, out t); break;
                case ShapeKind.Box: hit = RayBox(s.center, s.halfExtents, origin, d, out t); break;
                default: hit = RayCapsule(s, origin, d, out t); break;
            }
            if (!hit || t > maxDistance) return false;
            distance = t;
            return true;
        }

        static bool RaySphere(Vector3 c, float r, Vector3 o, Vector3 d, out float t)
        {
            t = 0f;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc > 0f && b > 0f) return false; // outside and pointing away
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = -b - (float)System.Math.Sqrt(disc);
            if (t < 0f) t = 0f;
            return true;
        }

        static bool RayBox(Vector3 c, Vector3 he, Vector3 o, Vector3 d, out float t)
        {
            t = 0f;
            float tmin = 0f, tmax = float.PositiveInfinity;
            if (!Slab(o.x, d.x, c.x - he.x, c.x + he.x, ref tmin, ref tmax)) return false;
            if (!Slab(o.y, d.y, c.y - he.y, c.y + he.y, ref tmin, ref tmax)) return false;
            if (!Slab(o.z, d.z, c.z - he.z, c.z + he.z, ref tmin, ref tmax)) return false;
            t = tmin;
            return true;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
        {
            if (Abs(d) < 1e-12f) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
            if (t1 > tmin) tmin = t1;
            if (t2 < tmax) tmax = t2;
            return tmin <= tmax;
        }

        // The capsule is the union of its two cap spheres and the cylinder between them, so (starting
        // outside) the first entry is the nearest entry into any of the three; exact.
        static bool RayCapsule(Shape s, Vector3 o, Vector3 d, out float t)
        {
            float h = HalfHeight(s);
            float r = s.radius;
            float y0 = s.center.y - h, y1 = s.center.y + h;
            bool any = false;
            t = float.PositiveInfinity;

            if (RaySphere(new Vector3(s.center.x, y0, s.center.z), r, o, d, out float tb)) { any = true; if (tb < t) t = tb; }
            if (RaySphere(new Vector3(s.center.x, y1, s.center.z), r, o, d, out float tt)) { any = true; if (tt < t) t = tt; }

            // Side of the cylinder. A (nearly) vertical ray, or one starting within the cylinder's
            // horizontal circle, can only enter through the flat ends, which lie inside the cap spheres.
            float mx = o.x - s.center.x, mz = o.z - s.center.z;
            float a = d.x * d.x + d.z * d.z;
            float c = mx * mx + mz * mz - r * r;
            if (a > 1e-12f && c > 0f)
            {
                float b = mx * d.x + mz * d.z;
                float disc = b * b - a * c;
                if (disc >= 0f)
                {
                    float tc = (-b - (float)System.Math.Sqrt(disc)) / a;
                    if (tc >= 0f)
                    {
                        float y = o.y + tc * d.y;
                        if (y >= y0 && y <= y1) { any = true; if (tc < t) t = tc; }
                    }
                }
            }
            if (!any) t = 0f;
            return any;
        }

        // ---- helpers ----

        static float Abs(float f) => f < 0f ? -f : f;

        static float HalfHeight(Shape s) => s.halfHeight > 0f ? s.halfHeight : 0f;

        // How far v lies outside [c - e, c + e] (0 if inside).
        static float Outside(float v, float c, float e)
        {
            float d = Abs(v - c) - e;
            return d > 0f ? d : 0f;
        }

        // Gap between the intervals [a0, a1] and [b0, b1] (0 if they overlap).
        static float IntervalGap(float a0, float a1, float b0, float b1)
        {
            if (b0 > a1) return b0 - a1;
            if (a0 > b1) return a0 - b1;
            return 0f;
        }

        static float SqrDistanceToBox(Shape box, Vector3 p)
        {
            float dx = Outside(p.x, box.center.x, box.halfExtents.x);
            float dy = Outside(p.y, box.center.y, box.halfExtents.y);
            float dz = Outside(p.z, box.center.z, box.halfExtents.z);
            return dx * dx + dy * dy + dz * dz;
        }

        // Squared distance from p to the capsule's inner (vertical) segment.
        static float SqrDistanceToSegment(Shape cap, Vector3 p)
        {
            float h = HalfHeight(cap);
            float dx = p.x - cap.center.x, dz = p.z - cap.center.z;
            float dy = Outside(p.y, cap.center.y, h);
            return dx * dx + dy * dy + dz * dz;
        }
    }
}
