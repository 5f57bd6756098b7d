// Stand-in for the Unity engine's Transform: local and world position, rotation and scale, and the parent/child hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = new Quaternion(0, 0, 0, 1);
		Vector3 localScl = new Vector3(1, 1, 1);

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPos : parentValue.TransformPoint(localPos); }
			set { localPos = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRot : Mul(parentValue.rotation, localRot); }
			set { localRot = parentValue == null ? value : Mul(Inverse(parentValue.rotation), value); }
		}

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScl : Scale(parentValue.lossyScale, localScl); }
		}

		public Vector3 localEulerAngles
		{
			get { return ToEuler(localRot); }
			set { localRot = FromEuler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return ToEuler(rotation); }
			set { rotation = FromEuler(value); }
		}

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null)
				{
					t = t.parentValue;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentValue)
			{
				return;
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentValue != null)
			{
				parentValue.children.Remove(this);
			}
			else
			{
				Engine.roots.Remove(go);
			}
			parentValue = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			else
			{
				Engine.roots.Add(go);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScl = parentValue == null ? scale : Divide(scale, parentValue.lossyScale);
			}
			Engine.Sync(go);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.go.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public int GetSiblingIndex()
		{
			return parentValue == null ? Engine.roots.IndexOf(go) : parentValue.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentValue == null)
			{
				Engine.roots.Remove(go);
				Engine.roots.Insert(Math.Clamp(index, 0, Engine.roots.Count), go);
				return;
			}
			parentValue.children.Remove(this);
			parentValue.children.Insert(Math.Clamp(index, 0, parentValue.children.Count), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parentValue)
			{
				if (t == other)
				{
					return true;
				}
			}
			return false;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + Rotate(localRot, Scale(localScl, p));
			return parentValue == null ? v : parentValue.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentValue == null ? p : parentValue.InverseTransformPoint(p);
			return Divide(Rotate(Inverse(localRot), v - localPos), localScl);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRot = Mul(localRot, FromEuler(new Vector3(xAngle, yAngle, zAngle)));
		}

		internal static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		internal static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
		}

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f)
			{
				return new Quaternion(0, 0, 0, 1);
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			if (q.x == 0f && q.y == 0f && q.z == 0f)
			{
				return v;
			}
			Quaternion r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0)), Inverse(q));
			return new Vector3(r.x, r.y, r.z);
		}

		// Unity's order: z, then x, then y.
		internal static Quaternion FromEuler(Vector3 e)
		{
			double d = Math.PI / 360.0;
			Quaternion qx = new Quaternion((float)Math.Sin(e.x * d), 0, 0, (float)Math.Cos(e.x * d));
			Quaternion qy = new Quaternion(0, (float)Math.Sin(e.y * d), 0, (float)Math.Cos(e.y * d));
			Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(e.z * d), (float)Math.Cos(e.z * d));
			return Mul(Mul(qy, qx), qz);
		}

		internal static Vector3 ToEuler(Quaternion q)
		{
			double sx = 2.0 * (q.w * q.x - q.y * q.z);
			double x, y, z;
			if (Math.Abs(sx) < 0.99999)
			{
				x = Math.Asin(sx);
				y = Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
				z = Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
			}
			else
			{
				x = Math.Sign(sx) * Math.PI / 2;
				y = Math.Atan2(-2.0 * (q.x * q.z - q.w * q.y), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
				z = 0;
			}
			return new Vector3(Deg(x), Deg(y), Deg(z));
		}

		static float Deg(double r)
		{
			double d = r * 180.0 / Math.PI % 360.0;
			if (d < 0)
			{
				d += 360.0;
			}
			return Math.Abs(d - Math.Round(d)) < 1e-3 ? (float)(Math.Round(d) % 360.0) : (float)d;
		}
	}
}
