/*
 * Breaks a GUI object into triangle pieces that fly apart, shrink and vanish. SplitMesh spawns a
 * plane prefab as a container at the source's position and gives the source that plane's mesh. It
 * then builds one small object per triangle, each with a copied material, a collider, a rigidbody
 * pushed by an explosion force and a shrink effect. Finally it hides the source renderer and
 * returns the container.
 */
using UnityEngine;
using System;

[Serializable]
public class SplitMeshIntoTriangles : MonoBehaviour
{
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public static GameObject SplitMesh(GameObject _source) {
		GameObject obj = Instantiate(Resources.Load("galvorix/Prefab/default_plane", typeof(GameObject))) as GameObject;
		obj.transform.localPosition = _source.transform.position;
		
		// From here on the source carries the prefab's mesh, so the triangles below come from that
		// plane mesh, not from the mesh the source had before.
		_source.GetComponent<MeshFilter>().mesh = obj.GetComponent<MeshFilter>().mesh;
		
		float xScale = _source.transform.localScale.x * 0.1f;
		float yScale = 1;
		// The source's x and y scales become each piece's x and z, divided by ten; a source scale
		// of (200, 50) gives (20, 1, 5).
		Vector3 cd = new Vector3(xScale, yScale, _source.transform.localScale.y * 0.1f);
		
		MeshRenderer _meshRenderer    = _source.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		
		Mesh _source_mesh 			 = _source.GetComponent<MeshFilter>().mesh;
		
		Vector3[] _source_vertices     = _source_mesh.vertices;
		Vector3[] _source_normals      = _source_mesh.normals;
		Vector2[] _source_uv           = _source_mesh.uv;
		
		for (int sub = 0; sub < _source_mesh.subMeshCount; sub++) {
			    int[] _source_subMeshTriangles       = _source_mesh.GetTriangles(sub);
			
			    for (int i = 0; i < _source_subMeshTriangles.Length; i += 3) {
					
					Vector3[] _vertices = new Vector3[3];
					Vector3[] _normals = new Vector3[3];
					Vector2[] _uv      = new Vector2[3];
					
				    for (int p = 0; p < 3; p++)
				    {
						int v           = _source_subMeshTriangles[i + p];
				        _vertices[p]    = _source_vertices[v];
				        _uv[p]          = _source_uv[v];
				        _normals[p]     = _source_normals[v];
				    }
					
					
					Mesh _mesh              = new Mesh();
					
					_mesh.vertices          = _vertices;
					_mesh.normals           = _normals;
					_mesh.uv                = _uv;
					
					// Listing the triangle in both windings makes it visible from both sides.
					_mesh.triangles         = new int[] {0,1,2,2,1,0};
					
					// The number in the name restarts at 0 for each submesh.
					GameObject _split = new GameObject("Triangle " + (i/3));
					
					_split.transform.localPosition = _source.transform.localPosition;
					_split.transform.localEulerAngles = new Vector3(90,180,0);
					_split.transform.localScale = cd;
					
					// The piece has no parent when its position is set, so that value is a world
					// position, and parenting keeps it.
					_split.transform.parent = obj.transform;
					
					// Each piece takes the material of its own submesh and the source's render
					// queue, with shadows turned off.
					_split.layer = _source.layer;
					(_split.AddComponent(typeof(MeshRenderer)) as MeshRenderer).material  =  _meshRenderer.materials[sub];
					
					(_split.GetComponent(typeof(MeshRenderer)) as MeshRenderer).castShadows = false;
					(_split.GetComponent(typeof(MeshRenderer)) as MeshRenderer).receiveShadows = false;
					
					_split.renderer.material.renderQueue = _source.renderer.material.renderQueue;
					
					(_split.AddComponent(typeof(MeshFilter)) as MeshFilter).mesh           = _mesh;
					_split.AddComponent(typeof(BoxCollider));
					
					(_split.AddComponent(typeof(Rigidbody)) as Rigidbody).AddExplosionForce(20000, _source.transform.position, 3600);
					
					// The same random time drives the shrink to half size and the destroy, so each
					// piece is gone after 0.8 to 1 second.
					float sizaTime = UnityEngine.Random.Range(0.8f, 1f);
					
					(_split.AddComponent(typeof(BattleGUI_MoveInOut)) as BattleGUI_MoveInOut).SetInfo(1, 0.5f, sizaTime);
					
					Destroy(_split, sizaTime);
					
				}
		}
		
		// The source is hidden, not destroyed, and the returned container is not destroyed here.
		_meshRenderer.enabled = false;
		
		return obj;
	}
	
	public virtual void Main (){}
}
