// Geometry behind the Physics stand-in: closest points and ray entries for spheres, capsules and boxes.
using System;

namespace UnityEngine
{
	internal static class ShapeMath
	{
		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f)
				return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
		}

		internal static Vector3 ClosestOnSphere(Vector3 p, Vector3 c, float r)
		{
			Vector3 d = p - c;
			float m = d.magnitude;
			return m <= r ? p : c + d * (r / m);
		}

		internal static Vector3 ClosestOnCapsule(Vector3 p, Vector3 a, Vector3 b, float r)
		{
			return ClosestOnSphere(p, ClosestOnSegment(p, a, b), r);
		}

		internal static Vector3 ClosestOnBox(Vector3 p, Vector3 c, Quaternion rot, Vector3 h)
		{
			Vector3 l = Quaternion.Inverse(rot) * (p - c);
			l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
			return c + rot * l;
		}

		// Distance between two convex solids given by their closest-point functions (alternating
		// projections); 0 when they overlap.
		internal static float Gap(Func<Vector3, Vector3> a, Func<Vector3, Vector3> b, Vector3 start)
		{
			Vector3 p = a(start), q = b(p);
			for (int i = 0; i < 48 && (p - q).sqrMagnitude > 1e-8f; i++)
			{
				Vector3 p2 = a(q);
				Vector3 q2 = b(p2);
				bool still = (p2 - p).sqrMagnitude < 1e-12f && (q2 - q).sqrMagnitude < 1e-12f;
				p = p2;
				q = q2;
				if (still)
					break;
			}
			return (p - q).magnitude;
		}

		// Ray entries: d is normalised; a ray starting inside the solid does not hit it.
		internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
		{
			t = 0f;
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), k = m.sqrMagnitude - r * r;
			if (k <= 0f || b > 0f)
				return false;
			float disc = b * b - k;
			if (disc < 0f)
				return false;
			t = -b - (float)Math.Sqrt(disc);
			return true;
		}

		internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t)
		{
			t = float.PositiveInfinity;
			if ((o - ClosestOnSegment(o, a, b)).sqrMagnitude <= r * r)
				return false;
			float s;
			if (RaySphere(o, d, a, r, out s))
				t = s;
			if (RaySphere(o, d, b, r, out s) && s < t)
				t = s;
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 > 1e-12f)
			{
				Vector3 ao = o - a;
				Vector3 dp = d - ab * (Vector3.Dot(d, ab) / len2);
				Vector3 op = ao - ab * (Vector3.Dot(ao, ab) / len2);
				float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(dp, op), qc = op.sqrMagnitude - r * r;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0f)
				{
					float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
					float along = Vector3.Dot(o + d * tc - a, ab) / len2;
					if (tc >= 0f && along >= 0f && along <= 1f && tc < t)
						t = tc;
				}
			}
			return !float.IsPositiveInfinity(t);
		}

		internal static bool RayBox(Vector3 o, Vector3 d, Vector3 c, Quaternion rot, Vector3 h, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Quaternion inv = Quaternion.Inverse(rot);
			Vector3 lo = inv * (o - c), ld = inv * d;
			if (Math.Abs(lo.x) <= h.x && Math.Abs(lo.y) <= h.y && Math.Abs(lo.z) <= h.z)
				return false;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ld[i]) < 1e-9f)
				{
					if (Math.Abs(lo[i]) > h[i])
						return false;
					continue;
				}
				float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				exit = Math.Min(exit, t2);
			}
			if (axis < 0 || enter > exit || enter < 0f)
				return false;
			Vector3 n = Vector3.zero;
			n[axis] = ld[axis] > 0f ? -1f : 1f;
			t = enter;
			normal = rot * n;
			return true;
		}
	}
}
