/*
 * Drives an object along a branching spline with the arrow keys at 10 units per second. Whenever
 * the spline reaches a junction, it picks one of the offered paths at random through
 * JunctionController.
 */
using UnityEngine;

[AddComponentMenu("")]
public class BranchingSplineDemo : MonoBehaviour {
	public BranchingSpline bSpline;
	public BranchingSplineParameter bParam = new BranchingSplineParameter();


	# region MonoBehaviour Functions

	void Update () {

		// move on the spline
		if(Input.GetKey(KeyCode.UpArrow))
		{
			bSpline.Advance(bParam, Time.deltaTime*10.0f, JunctionController);
		}
		if(Input.GetKey(KeyCode.DownArrow))
		{
			// Holding both arrow keys applies both steps, which cancel out.
			bSpline.Advance(bParam, -Time.deltaTime*10.0f, JunctionController);
		}

		transform.position = bSpline.GetPosition(bParam);
	}




	#endregion

	#region Branching Controller

	/// <summary>
	/// Called by Advance at a junction with the candidate paths. It returns one of them chosen at
	/// random.
	/// </summary>
	BranchingSplinePath JunctionController(BranchingSplineParameter currentParameter, System.Collections.Generic.List<BranchingSplinePath> possiblePaths){
		int randomPath = UnityEngine.Random.Range(0, possiblePaths.Count);
		return possiblePaths[randomPath];
	}

	#endregion
}
