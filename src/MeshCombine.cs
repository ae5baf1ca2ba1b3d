/*
 * At start, resets this object's transform, merges the non-empty meshes found on it and its
 * children into one new mesh on its own MeshFilter, and disables the source renderers. The result
 * uses the material of the filter at index 1.
 */
using UnityEngine;

[RequireComponent ( typeof(MeshFilter) )]
[RequireComponent ( typeof(MeshRenderer) )]
public class MeshCombine : MonoBehaviour  
{
	void Start () {
		//bring together prefab
		foreach(Transform child in transform)
			child.position += transform.position;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
			CombineInstance[] combine = new CombineInstance[meshFilters.Length - 1];
			int i=0;
            for(int j =0; j<meshFilters.Length;j++)
		{
			if(meshFilters[j].sharedMesh == null)
				continue;
			combine[i].mesh = meshFilters[j].sharedMesh;
			// Each mesh keeps its world placement through its local-to-world matrix, which is why
			// the parent transform is reset to the origin before combining.
			combine[i++].transform = meshFilters[j].transform.localToWorldMatrix;
			meshFilters[j].renderer.enabled = false;

		}
		MeshFilter m = ((MeshFilter)GetComponent(typeof(MeshFilter)));
		m.mesh = new Mesh ();
		m.mesh.CombineMeshes(combine);
		renderer.material = meshFilters[1].renderer.sharedMaterial;
	}
}
