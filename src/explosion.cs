/*
 * Breakable block that, when hit by the player or a wheel, shatters its first child's mesh into
 * one physics-driven object per triangle and destroys itself. Each frame it parents itself to a
 * layer 9 or 12 object just below, so it rides along, and die respawns a copy at the starting
 * position before shattering.
 */
using UnityEngine;

public class explosion : MonoBehaviour {
	Transform cube;
	Vector3 startv;
	bool isded;
	
	/// <summary>
	/// 4096 and 512 are bits 12 and 9, so raycasts only see layers 12 and 9.
	/// </summary>
	int mask = 4096 + 512;

	void Start () {
		cube = transform.GetChild(0);
		startv = transform.position;
		}
		
	void SplitMesh () {
		MeshFilter filter = cube.GetComponent<MeshFilter>();
		MeshRenderer render = cube.GetComponent<MeshRenderer>();
		Mesh mesh = filter.mesh;
		
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Vector2[] uvs = mesh.uv;
		
		for (int a=0; a < mesh.subMeshCount; a++){
			int[] triangles = mesh.GetTriangles (a);
			
			for (int b=0; b < triangles.Length; b+=3){
				Vector3[] newvertices = new Vector3[3];
				Vector3[] newnormals = new Vector3[3];
				Vector2[] newuv = new Vector2[3];
				
				for (int c=0; c < 3;c++) {
				int target = triangles[b + c];
				newvertices[c] = vertices[target];
				newuv[c] = uvs[target];
				newnormals[c] = normals[target];
				}
				
				Mesh newmesh = new Mesh ();
				newmesh.vertices = newvertices;
				newmesh.normals = newnormals;
				newmesh.uv = newuv;
				// Listing the triangle in both windings draws it from both sides.
				newmesh.triangles = new int[] {0,1,2,2,1,0};
				
				GameObject triangle = new GameObject ("Triangle "+b / 3);
				triangle.transform.position = transform.position;
				triangle.transform.rotation = transform.rotation;
				triangle.AddComponent<MeshRenderer>().material = render.materials[a];
				triangle.AddComponent<MeshFilter>().mesh = newmesh;
				triangle.AddComponent<BoxCollider>();
				
				Rigidbody rb = triangle.AddComponent<Rigidbody>();
				rb.AddExplosionForce (100, transform.position, 30);
				
				// Each fragment lives between 1 and 1.5 seconds.
				Destroy (triangle, 1+UnityEngine.Random.Range(0.0f,0.5f));
				}
			}
		render.enabled = false;		
		Destroy (gameObject);
		}
		
	void OnCollisionEnter2D(Collision2D a){
		if (a.gameObject.tag == "Player" || a.transform.name == "wheel"){
			if(!isded){
				isded = true;
				if (transform.GetChild(0).GetChildCount() > 0){
					// Unparenting the grandchild keeps it in the scene when this object is
					// destroyed; die destroys it instead.
					transform.GetChild(0).GetChild(0).parent = null;
					}
				SplitMesh ();
				}
			}
		}
		
	void Update () {
		OnTheMovingPlatform ();
		}
		
	void OnTheMovingPlatform () {
		RaycastHit2D[] hits;
		hits = Physics2D.RaycastAll (transform.position, Vector2.down, 0.3f, mask);
		if (hits.Length > 0){
			foreach (var hit in hits) {
				if (hit.collider != null){
					// A hit on layer 9, or on layer 12 other than this object, becomes the parent;
					// with several hits the last one decides.
					if (hit.transform.gameObject.layer == 9 || hit.transform.gameObject.layer == 12 && hit.transform != transform){
						transform.SetParent (hit.transform);
						}
					else {
						gameObject.transform.SetParent (null);
						}
					}
				else if (hit.collider == null){
					gameObject.transform.SetParent (null);
					}
				}
			}
		else {
			gameObject.transform.SetParent (null);
			}
		}
		
	void die () {
		isded = true;
		Instantiate (gameObject, startv, Quaternion.identity);
		Destroy (transform.GetChild(0).GetChild(0).gameObject);
		SplitMesh ();
		}
}
