// Stand-in for the Unity engine's art, rendering, sound and physics types: plain data (nothing is drawn or heard), with collider bounds for Physics2D.OverlapPointAll.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int w = 100, h = 100;

		public virtual int width
		{
			get { return w; }
			set { w = value; }
		}

		public virtual int height
		{
			get { return h; }
			set { h = value; }
		}

		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
		}
	}

	public sealed class Sprite : Object
	{
		Texture2D tex;
		Rect rectValue;
		Vector2 pivotValue;
		float ppu = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { tex = texture, rectValue = rect, pivotValue = pivot, ppu = pixelsPerUnit, name = texture == null ? "" : texture.name };
		}

		internal static Sprite Blank(string name)
		{
			Sprite s = Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(50, 50));
			s.name = name;
			return s;
		}

		public Texture2D texture
		{
			get { return tex; }
		}

		public Rect textureRect
		{
			get { return rectValue; }
		}

		public Vector2 textureRectOffset
		{
			get { return new Vector2(0, 0); }
		}

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rectValue.width / ppu, rectValue.height / ppu, 0.2f);
				Vector3 centre = new Vector3((rectValue.width / 2 - pivotValue.x) / ppu, (rectValue.height / 2 - pivotValue.y) / ppu, 0);
				return new Bounds(centre, size);
			}
		}
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			foreach (KeyValuePair<string, object> p in source.properties)
			{
				properties[p.Key] = p.Value;
			}
		}

		internal Material()
		{
		}

		public Shader shader { get; set; }

		public Texture mainTexture { get; set; }

		public Color color { get; set; } = new Color(1, 1, 1, 1);

		public void SetColor(string name, Color value)
		{
			properties[name] = value;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			properties[name + "_Offset"] = value;
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];

		public int[] triangles { get; set; } = new int[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Color[] colors { get; set; } = new Color[0];

		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (vertices == null || vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void RecalculateNormals()
		{
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data); }
		}
	}

	public class Renderer : Component
	{
		[NonSerialized] Material instance;

		public Material sharedMaterial { get; set; }

		public bool enabled { get; set; } = true;

		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material { name = "Default-Material" };
					sharedMaterial = instance;
				}
				return instance;
			}
			set
			{
				instance = value;
				sharedMaterial = value;
			}
		}

		public string sortingLayerName { get; set; } = "Default";

		public int sortingOrder { get; set; }

		public bool castShadows { get; set; }

		public bool receiveShadows { get; set; }

		protected virtual Vector3 LocalSize()
		{
			MeshFilter mf = go.GetComponent<MeshFilter>();
			return mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds.size : new Vector3(1, 1, 0);
		}

		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(LocalSize(), transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class ParticleRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = new Color(1, 1, 1, 1);

		protected override Vector3 LocalSize()
		{
			return sprite == null ? new Vector3(0, 0, 0) : sprite.bounds.size;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get { return sharedMesh ?? (sharedMesh = new Mesh()); }
			set { sharedMesh = value; }
		}
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;

		public float duration { get; set; } = 5f;

		public void Emit(int count)
		{
		}
	}

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;

		public Color color { get; set; } = new Color(1, 1, 1, 1);

		public float intensity { get; set; } = 1f;
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1f;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = new Vector3(1, 1, 1);

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Collider2D : Behaviour
	{
		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, transform.lossyScale);
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);

		public Vector2 offset { get; set; }

		public Vector2 center
		{
			get { return offset; }
			set { offset = value; }
		}

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(new Vector3(offset.x, offset.y, 0), s);
			return new Bounds(c, Vector3.Scale(new Vector3(size.x, size.y, 0), s));
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
	}

	public struct RaycastHit
	{
		public Vector3 normal { get; set; }
	}

	public class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
	}

	public class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject g in Engine.SceneObjects())
			{
				if (!g.live)
				{
					continue;
				}
				foreach (Collider2D c in g.GetComponents<Collider2D>())
				{
					if (!c.enabled)
					{
						continue;
					}
					Bounds b = c.WorldBounds();
					Vector3 min = b.center - new Vector3(Math.Abs(b.size.x), Math.Abs(b.size.y), 0) * 0.5f;
					Vector3 max = b.center + new Vector3(Math.Abs(b.size.x), Math.Abs(b.size.y), 0) * 0.5f;
					if (point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y)
					{
						hits.Add(c);
					}
				}
			}
			return hits.ToArray();
		}
	}
}
