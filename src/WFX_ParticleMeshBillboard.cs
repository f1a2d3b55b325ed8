/*
 * Turns a particle mesh toward the camera by rewriting its vertices before each render.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour
{	
	private Mesh mesh;

	private Vector3[] vertices;
	private Vector3[] rvertices;

	void Awake () {
		// Works on a copy of the mesh so the shared asset stays unchanged; the copied vertices are
		// the base for every frame.
		mesh = Instantiate(GetComponent<ParticleSystemRenderer>().mesh) as Mesh;
		GetComponent<ParticleSystemRenderer>().mesh = mesh;

		vertices = new Vector3[mesh.vertices.Length];
		for (int i = 0; i < vertices.Length; i++) {
			vertices[i] = mesh.vertices[i];
		}

		rvertices = new Vector3[vertices.Length];
	}
	
	void OnWillRenderObject () {
		if (mesh == null || Camera.current == null) {
			return;
		}

		// Each vertex takes the camera's orientation, then the inverse of the object's rotation,
		// so the renderer's own rotation cancels out.
		Quaternion r = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion irot = Quaternion.Inverse(transform.rotation);
		
		for (int i = 0; i < rvertices.Length; i++) {
			rvertices[i] = r * vertices[i];
			rvertices[i] = irot * rvertices[i];
		}
		mesh.vertices = rvertices;
	}
}
