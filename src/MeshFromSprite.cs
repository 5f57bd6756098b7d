/*
 * Builds a mesh on this object from the outline of a PolygonCollider2D, textured with the texture
 * of a SpriteRenderer found on it or its children. Update resolves both components. When execute
 * is set, it copies the sprite's material, derives the UV scale from the sprite's size and assigns
 * the material. FillMesh then runs on every Update: it triangulates the collider points with
 * Triangulator and replaces the filter's mesh. GetMeshFilter finds or adds the MeshRenderer and
 * MeshFilter and caches them for SetMaterial and FillMesh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Mesh Generation from sprite spait2d
/// </summary>
[ExecuteInEditMode]
public class MeshFromSprite : MonoBehaviour
{
    //should we generate mesh?
    public bool execute;

    //sprite bounds
    public PolygonCollider2D polygonCollider2D;
    public SpriteRenderer spriteRenderer;

    public Material pathMaterial;

    public int segmentCount = 0;


    MeshRenderer meshRenderer;
    MeshFilter meshFilter;

    float koef = 1.0f;

    /// <summary>
    /// The same for the texture height.
    /// </summary>
    float koefHeight = 1.0f;

    void Start()
    {
    }

    void Update()
    {

        if (spriteRenderer == null)
        {
            spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
        }

        if (polygonCollider2D == null)
        {
            polygonCollider2D = gameObject.GetComponentInChildren<PolygonCollider2D>();
            if (polygonCollider2D == null)
            {
                // With no collider found, one is added to the sprite's object, so the mesh follows
                // whatever outline that new collider gets.
                polygonCollider2D = spriteRenderer.gameObject.AddComponent<PolygonCollider2D>();
            }
        }



        if (execute)
        {
            pathMaterial = new Material(spriteRenderer.material);
            pathMaterial.shader = spriteRenderer.material.shader;
            pathMaterial.mainTexture = spriteRenderer.sprite.texture;

            Debug.Log(spriteRenderer.sprite.textureRectOffset);
            Debug.Log(spriteRenderer.sprite.textureRect);


            var texKoef = 100.0f;

            //using spriteRenderer.sprite.bounds.size.x;
            //spriteRenderer.bounds.size.x are the same with query heights and width based on spriteRenderer.sprite.pixelsPerUnit this is property of Pixels Per Unit

            texKoef = spriteRenderer.sprite.textureRect.width / spriteRenderer.bounds.size.x;

            // texKoef is pixels per world unit along x, so koef comes back to the sprite's world
            // width. For example, a 200x100 px rect drawn 2 units wide gives texKoef 100, koef 2
            // and koefHeight 1. koefHeight also divides by this x-derived ratio.
            koef = spriteRenderer.sprite.textureRect.width / texKoef;
            koefHeight = spriteRenderer.sprite.textureRect.height / texKoef;

            Debug.Log(koef);

            // The renderer is found or added first, as it is not cached before the first FillMesh.
            GetMeshFilter();
            SetMaterial(pathMaterial);
            // Clearing the flag keeps the material and UV scale from being rebuilt on later
            // frames.
            execute = false;

        }

        FillMesh();
    }

    /// <summary>
    /// Appends one vertex, UV and white colour per collider point, then the triangle indices. Those
    /// indices are 0-based, so they match verts only because FillMesh passes empty lists.
    /// </summary>
    protected void SimpleFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols, List<int> tris)
    {
        if (polygonCollider2D == null)
        {
            return;
        }


        var path = polygonCollider2D.points;

        //using our triangulator 
        //https://forum.unity3d.com/threads/runtime-triangulation-on-non-flat-planes-in-3d-space.211701/#post-1940537

        var tri = new Triangulator(path);
        var indices = tri.Triangulate();

        var verticles = new Vector3[path.Length];

        for (var i = 0; i < verticles.Length; i++)
        {
            verticles[i] = new Vector3(path[i].x, path[i].y, 0.0f);
        }

        foreach (var v in verticles)
        {
            verts.Add(v);
            // Dividing by the sprite's world size and adding 0.5 maps points from -koef/2..koef/2
            // onto 0..1. With koef 2, x = -1 gives u = 0 and x = 1 gives u = 1. Until execute has
            // run, koef is 1 and UVs are the raw points plus 0.5.
            uvs.Add(new Vector3(v.x / koef, v.y / koefHeight) + new Vector3(0.5f, 0.5f));
            cols.Add(new Color(1f, 1f, 1f, 1f));
        }


        foreach (var ind in indices)
        {
            tris.Add(ind);
        }
    }

    void FillMesh()
    {
        var vert = new List<Vector3>();
        var uv = new List<Vector2>();
        var vertCol = new List<Color>();
        var tris = new List<int>();

        //adding our main mesh

        SimpleFill(vert, uv, vertCol, tris);

        // A fresh Mesh is assigned each call so the shared mesh below is this new one. The one it
        // replaces is destroyed, so meshes do not pile up.
        if (GetSharedMesh() != null)
        {
            DestroyImmediate(GetSharedMesh());
        }
        GetMeshFilter().mesh = new Mesh();

        var mm = GetSharedMesh();
        mm.name = "GeneratedMesh";

        // Vertices go in before triangles, since Unity checks the indices against the current
        // vertex count.
        mm.vertices = vert.ToArray();
        mm.triangles = tris.ToArray();
        mm.uv = uv.ToArray();
        mm.colors = vertCol.ToArray();

        mm.RecalculateBounds();
        mm.RecalculateNormals();
    }

    Mesh GetSharedMesh()
    {
        return GetMeshFilter().sharedMesh;
    }

    /// <summary>
    /// Lazily resolves and caches the renderer and filter, adding whichever is missing. A found
    /// renderer with no material gets pathMaterial. SetMaterial uses meshRenderer directly, so this
    /// must have run first.
    /// </summary>
    public MeshFilter GetMeshFilter()
    {
        // Unity's equality makes a destroyed component equal null, so calls after destruction only
        // log and return the cached filter.
        if (this != null)
        {

            if (meshRenderer == null)
            {
                meshRenderer = transform.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    meshRenderer.castShadows = false;
                    meshRenderer.receiveShadows = false;
                    Debug.Log("Got mesh renderer");
                }
            }

            if (meshRenderer != null && meshRenderer.sharedMaterial == null && pathMaterial != null)
            {
                SetMaterial(pathMaterial);
            }

            if (meshRenderer == null)
            {
                Debug.Log("Adding meshRenderer!");
                meshRenderer = gameObject.AddComponent<MeshRenderer>();
                meshRenderer.castShadows = false;
                meshRenderer.receiveShadows = false;
            }



            if (meshFilter == null)
            {
                meshFilter = meshRenderer.GetComponent<MeshFilter>();
                if (meshFilter != null)
                {
                    Debug.Log("Got mesh filter from render");
                }
            }


            if (meshFilter == null)
            {
                Debug.Log("Adding mesh filter!");
                meshFilter = gameObject.AddComponent<MeshFilter>();
            }
        }
        else
        {
            Debug.LogWarning("This sprite is already destroyed!");
        }

        return meshFilter;
    }

    void SetMaterial(Material material)
    {
        meshRenderer.sharedMaterial = material;
    }

}


//from https://forum.unity3d.com/threads/runtime-triangulation-on-non-flat-planes-in-3d-space.211701/#post-1940537

public class Triangulator
{
    private List<Vector2> m_points = new List<Vector2>();

    public Triangulator(Vector2[] points)
    {
        m_points = new List<Vector2>(points);
    }

    /// <summary>
    /// Ear clipping: V holds the remaining outline in counter-clockwise order. Each pass tests the
    /// corner u, v, w. An ear is emitted, and its tip v is removed by shifting V down.
    /// </summary>
    public int[] Triangulate()
    {
        List<int> indices = new List<int>();

        int n = m_points.Count;
        if (n < 3)
            return indices.ToArray();

        int[] V = new int[n];
        // Area is positive for counter-clockwise points, so a clockwise outline is indexed
        // backwards and every ear test assumes one winding.
        if (Area() > 0)
        {
            for (int v = 0; v < n; v++)
                V[v] = v;
        }
        else
        {
            for (int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        int nv = n;
        // count allows two full passes without an ear. If it runs out, as with a self-crossing
        // outline, the triangles found so far return unreversed.
        int count = 2 * nv;
        int m = 0;
        for (int v = nv - 1; nv > 2;)
        {
            if ((count--) <= 0)
            {
                return indices.ToArray();
            }

            int u = v;
            if (nv <= u)
                u = 0;
            v = u + 1;
            if (nv <= v)
                v = 0;
            int w = v + 1;
            if (nv <= w)
                w = 0;

            if (Snip(u, v, w, nv, V))
            {
                int a, b, c, s, t;
                a = V[u];
                b = V[v];
                c = V[w];
                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                m++;
                for (s = v, t = v + 1; t < nv; s++, t++)
                    V[s] = V[t];
                nv--;
                count = 2 * nv;
            }
        }

        // Reversal turns the counter-clockwise triangles clockwise. For the square
        // (0,0),(1,0),(1,1),(0,1), the ears 3,0,1 then 1,2,3 become 3,2,1,1,0,3.
        indices.Reverse();
        return indices.ToArray();
    }

    private float Area()
    {
        int n = m_points.Count;
        float A = 0.0f;
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = m_points[p];
            Vector2 qval = m_points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    private bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = m_points[V[u]];
        Vector2 B = m_points[V[v]];
        Vector2 C = m_points[V[w]];
        // Accepts only a strictly positive cross product (B - A) x (C - A), that is a convex
        // counter-clockwise turn; collinear corners fail.
        if (float.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector2 P = m_points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }
        return true;
    }

    private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // P counts as inside when it is on or to the left of every edge, so a point on an edge
        // also blocks the ear.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
