/*
 * Reshapes a 16-vertex mesh into a rectangle of half-size width by height, with a square hole of
 * half-size radius at its centre, and copies the same vertices into its MeshCollider. Because the
 * class is ExecuteInEditMode, Start also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TutorialHole : MonoBehaviour {
	public MeshFilter tutorialMesh;
	MeshCollider	  meshCollider;

	public float	radius = .5f;
	public float	width = 1.5f;
	public float	height = 1.5f;

	Mesh theMesh;
	Mesh theColliderMesh;
	Vector3[] verts;
	
	void Start () {
		meshCollider = tutorialMesh.GetComponent<MeshCollider>();
		// Shared meshes are edited in place, so every user of these meshes sees the change. Both
		// meshes need at least 16 vertices.
		theMesh = tutorialMesh.sharedMesh;
		theColliderMesh = meshCollider.sharedMesh;
		verts = theMesh.vertices;
		fixSizes();
		setVerts();
    }

	void fixSizes(){
		// Keeps the outer edge outside the hole: a radius of -0.5 becomes 0.5, and a width of 0.3
		// then becomes 0.5.
		radius = Mathf.Abs(radius);		
		width = Mathf.Max(width, radius);
		height = Mathf.Max(height, radius);
	}

	void setVerts(){
		verts[2] = new Vector3(width, -height, 0);
		verts[15] = new Vector3(-width, -height, 0);
		verts[6] = new Vector3(width, height, 0);
		verts[13] = new Vector3(-width, height, 0);

		verts[7] = new Vector3(radius, height, 0);
		verts[8] = new Vector3(-radius, radius, 0);
		verts[3] = new Vector3(radius, -radius, 0);
		verts[11] = new Vector3(-radius, -height, 0);

		verts[0] = new Vector3(radius, -height, 0);
		verts[10] = new Vector3(-radius, -radius, 0);
		verts[5] = new Vector3(radius, radius, 0);
		verts[9] = new Vector3(-radius, height, 0);

		verts[1] = new Vector3(width, -radius, 0);
		verts[4] = new Vector3(width, radius, 0);
		verts[12] = new Vector3(-width, radius, 0);
		verts[14] = new Vector3(-width, -radius, 0);

		theMesh.vertices = verts;

		theMesh.RecalculateBounds();
		theColliderMesh.vertices = verts;
		theColliderMesh.RecalculateBounds();
		// Clearing and then reassigning the shared mesh makes the collider rebuild from the new
		// vertices.
		meshCollider.sharedMesh = null;
		meshCollider.sharedMesh = theColliderMesh;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
