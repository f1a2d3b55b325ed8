/*
 * Lets a demo user drive a marker with WASD at 4 units per second. Space adds a spline node at the
 * marker's position, and X removes the first node. The mesh's segment count changes by 3 per node
 * to keep the resolution per node constant.
 */
using UnityEngine;

[AddComponentMenu("")]
public class NodeCreator : MonoBehaviour {
	public Spline spline;
	public SplineMesh splineMesh;

	# region MonoBehaviour Functions

	void Update () {
		Move();


		if(Input.GetKeyDown(KeyCode.Space)){ // add node
			GameObject n = spline.AddSplineNode();
			n.transform.position = transform.position;
			splineMesh.segmentCount += 3;
		}
		if(Input.GetKeyDown(KeyCode.X)){ // remove node
			SplineNode[] nodes = spline.SplineNodes;
			// With no nodes left, X does nothing and the segment count is left unchanged.
			if(nodes.Length < 1) return;
			SplineNode node = nodes[0];
			spline.RemoveSplineNode(node);
			splineMesh.segmentCount -= 3;
		}
	}

	/// movement with w a s d
	private void Move(){
		if(Input.GetKey(KeyCode.W)){
			transform.position = transform.position + Vector3.forward * Time.deltaTime * 4;
		}
		if(Input.GetKey(KeyCode.S)){
			transform.position = transform.position + Vector3.back * Time.deltaTime * 4;
		}
		if(Input.GetKey(KeyCode.A)){
			transform.position = transform.position + Vector3.left * Time.deltaTime * 4;
		}
		if(Input.GetKey(KeyCode.D)){
			transform.position = transform.position + Vector3.right * Time.deltaTime * 4;
		}
	}

	#endregion
}
