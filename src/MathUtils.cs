/*
 * Static geometry and ballistics helpers over Unity vectors: point-to-line distance, range checks,
 * a closest-approach parameter, drop time, launch-angle solving, and a quadratic solver that the
 * segment–circle intersection passes its coefficients to. The methods share no state, and an
 * unsolvable case comes back as NaN rather than as an exception.
 */
using UnityEngine;

public static class MathUtils {
	public static float DistanceToLine(Ray ray, Vector3 point) {
 		// Ray keeps its direction normalized, so the cross product's length is the perpendicular
 		// distance to the whole infinite line, including the part behind the origin.
 		return Vector3.Cross(ray.direction, point - ray.origin).magnitude;
	}
	
	public static bool IsBetween(float x, float border1, float border2) {
		// Both ends are inclusive and the borders may come in either order, so IsBetween(2, 5, 1)
		// is true.
		return (border1 <= x && x <= border2) || (border2 <= x && x <= border1);
	}

    /// <summary>
    /// Returns s for the point c + s·d that is nearest the line a + t·b. The offset a - c loses its
    /// component along the common normal, and the in-plane equation is then solved from the x and z
    /// components, so a b.z of zero gives infinity or NaN.
    /// </summary>
    public static float ClosestTimeOfApproach(Vector3 a,  Vector3 b,  Vector3 c, Vector3 d  ) {
        Vector3 dcross = Vector3.Cross(b,d).normalized;
        float distance = Vector3.Dot(a - c, dcross);
        Vector3 v = a - c - distance * dcross;
        return ((b.x * v.z / b.z) - v.x) / ((b.x * d.z / b.z) - d.x);
    }
        
	public static float GetDropTime(float height) {
		// Physics.gravity.y is negative, so the root is real for heights of zero or more; with a
		// gravity of -9.81, a height of 4.9 gives about 1 second.
		return Mathf.Sqrt(2*height/-Physics.gravity.y);	
	}
	
	public static float AimAt(Vector3 origin, Vector3 target, float gravity, float velocity, bool shelter) {
		float horizontalDistance = (new Vector3(target.x, 0.0f, target.z) - new Vector3(origin.x, 0.0f, origin.z)).magnitude;
		float verticalDistance = target.y - origin.y;
		
		float A = horizontalDistance*horizontalDistance + verticalDistance*verticalDistance;
		float B = -velocity*velocity*horizontalDistance*horizontalDistance - verticalDistance*gravity*horizontalDistance*horizontalDistance;
		float C = (gravity*gravity/4)*horizontalDistance*horizontalDistance*horizontalDistance*horizontalDistance;
		
		float D = B*B - 4*A*C;
		if(D < 0.0f) {
			// no solutions
			return float.NaN;
		}
		
		D = Mathf.Sqrt(D);
		
		// The quadratic is solved in horizontal speed squared. Setting shelter takes the smaller
		// root, which means less horizontal speed and a steeper arc.
		float v2 = (-B + D*(shelter ? -1 : 1))/(2*A);
		
		float v = Mathf.Sqrt(v2);
		
		float sinAlpha = v/velocity;
		
		float alpha = Mathf.Acos(sinAlpha);
		
		float cosAlpha = horizontalDistance/v;
		
		float height1 = gravity/2*cosAlpha*cosAlpha + Mathf.Sin(alpha)*velocity*cosAlpha + origin.y;
		float height2 = gravity/2*cosAlpha*cosAlpha + Mathf.Sin(-alpha)*velocity*cosAlpha + origin.y;
		
		float heightError1 = System.Math.Abs(target.y - height1);
		float heightError2 = System.Math.Abs(target.y - height2);
		
		// Acos gives only an unsigned angle, so the sign is the one whose predicted height at the
		// target lies closer to target.y. The result is in radians.
		if(heightError2 < heightError1) {
			alpha = -alpha;
		}
		
		return alpha;
	}	
	
	public static float Sqr(float f) {
		return f * f;
	}
	
	public static bool IsPowerOf2(int x) {
		// Zero also passes, since 0 & -1 is 0; for example, 8 & 7 is 0 while 6 & 5 is 4.
		return (x & (x-1)) == 0;
	}
	
	public static void SqaureEq(float A, float B, float C, out float x1, out float x2) {
		float d = B * B - 4 * A * C;
		
		if(d < 0.0f) {
			x1 = float.NaN;
			x2 = float.NaN;
			return;
		}
		
		d = Mathf.Sqrt(d);
		
		// When A is positive, x1 is the smaller root, and an A of zero divides by zero.
		x1 = (-B - d) / (2 * A);
		x2 = (-B + d) / (2 * A);
	}
	
	public static void CrossLineSegmentAndCircle(Vector3 a, Vector3 v, Vector3 c, float r, out float t1, out float t2) {
		// Only x and y are used. The segment is a + t·v for t in [0, 1], so a = (0,0), v = (2,0),
		// c = (1,0) and r = 0.5 give t1 = 0.25 and t2 = 0.75.
		float A = v.x * v.x + v.y * v.y;
		float B = 2 * (a.x - c.x) * v.x + 2 * (a.y - c.y) * v.y;
		float C = (a.x - c.x) * (a.x - c.x) + (a.y - c.y) * (a.y - c.y) - r * r;
		
		SqaureEq(A, B, C, out t1, out t2);
		
		// Each root outside the segment becomes NaN on its own, so one hit can survive while the
		// other is dropped.
		if(t1 < 0.0f || t1 > 1.0f) {
			t1 = float.NaN;
		}
		
		if(t2 < 0.0f || t2 > 1.0f) {
			t2 = float.NaN;
		}
	}
}
