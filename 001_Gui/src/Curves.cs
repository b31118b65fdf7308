/*
 * Builds piecewise-linear 3D curves from knots tagged with a parameter t, samples them at evenly
 * spaced parameters, and simplifies point lists by Douglas–Peucker. Get needs at least two knots
 * sorted by ascending t and blends the pair bracketing the clamped time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Curves
{
	public class Curve
	{
		public class Knot
		{
			public float t;
			public Vector3 point;

			public Knot(float t, Vector3 point)
			{
				this.t = t;
				this.point = point;
			}
		}

		public List<Knot> knots = new List<Knot>();

		public Vector3 Get(float time)
		{
			time = Mathf.Clamp01(time);

			// With knots at t 0, 0.5 and 1 and time 0.75, intv stops at 2, the pair is 0.5–1 and
			// the blend is 0.5.
			int intv = 0;
			for ( ; intv < knots.Count; intv++)
				if (knots[intv].t >= time) break;

			// A time before the first knot uses knots 0 and 1, and one past the last uses the
			// final two.
			intv = Mathf.Max(1, intv);
			intv = Mathf.Min(intv, knots.Count - 1);

			Vector3 p1 = knots[intv-1].point;
			Vector3 p2 = knots[intv].point;

			float intervalTime = Mathf.Clamp01
				((time - knots[intv-1].t) / (knots[intv].t - knots[intv-1].t));

			return Vector3.Lerp(p1, p2, intervalTime);
		}

		public void AddKnot(float t, Vector3 point)
		{
			knots.Add(new Knot(t, point));
		}

		public void Mirror()
		{
			foreach (Knot knot in knots)
			{
				knot.point.y = -knot.point.y;
				knot.point.z = -knot.point.z;
			}
		}

		public void Normalize(Vector3 norm)
		{
			// The gap to the normalized last point is spread by t: a knot at t 1 moves by the full
			// gap, one at t 0 stays.
			Vector3 local = Algorithm3D.NormalizeEuler(norm, knots[knots.Count-1].point);
			local -= knots[knots.Count-1].point;

			foreach (Knot knot in knots)
				knot.point += local * knot.t;
		}

		public void Scale(Vector3 scale)
		{
			foreach (Knot knot in knots)
				knot.point = Vector3.Scale(knot.point, scale);
		}

		public List<Vector3> GetTickKnots(int tickCount)
		{
			List<Vector3> tick = new List<Vector3>();

			// Returns tickCount+1 samples including both ends; 4 gives times 0, 0.25, 0.5, 0.75
			// and 1.
			for (int i = 0; i <= tickCount; i++)
				tick.Add(Get(i / (float) tickCount));

			return tick;
		}

		public List<Quaternion> GetTickRotations(int tickCount)
		{
			List<Quaternion> rots = new List<Quaternion>();

			List<Vector3> knots = GetTickKnots(tickCount);
			for (int i = 0; i < tickCount; i++)
			{
				Vector3 prev = knots[i];
				Vector3 next = knots[i+1];

				// Samples are read as Euler angles; each entry rotates one sample into the next.
				rots.Add(Quaternion.Inverse(Quaternion.Euler(prev)) * Quaternion.Euler(next));
			}

			return rots;
		}
	}

	public delegate float DistanceDelegate<T>(T knot, T from, T to);

	public static List<T> DouglasPeucker<T>(
		List<T> knots, DistanceDelegate<T> distance, float epsilon)
	{
		T from = knots[0];
		T to = knots[knots.Count - 1];

		float dmax = 0;
		int index = 0;

		for (int i = 1; i < knots.Count - 1; i++)
		{
			float d = distance(knots[i], from, to);
			if (d > dmax)
			{
				index = i;
				dmax = d;
			}
		}

		// The split knot ends the first half and starts the second, so it is removed once before
		// joining.
		if (dmax > epsilon)
		{
			List<T> p1 = Curves.DouglasPeucker<T>
				(knots.GetRange(0, index + 1), distance, epsilon);

			p1.RemoveAt(p1.Count - 1);
			p1.AddRange(Curves.DouglasPeucker<T>
			            (knots.GetRange(index, knots.Count - index), distance, epsilon));

			return p1;
		}
		else return new List<T> { from, to };
	}
}
