// Stand-in for SuperSplines (BranchingSpline, BranchingSplinePath, BranchingSplineParameter): a network of splines
// joined where an end node of one lies on an end node of another. A parameter moves along it by distance; at a
// junction the controller chooses which of the splines met there to go on with.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BranchingSpline : MonoBehaviour {
	const float JunctionRadius = 0.01f;
	public Spline[] splines;

	public Vector3 GetPosition(BranchingSplineParameter p) {
		p.spline = p.spline ?? splines[0];
		return p.spline.GetPositionOnSpline(p.parameter);
	}

	/// <summary>Moves by distance (negative: backwards); the distance left over at a junction goes on along the chosen path.</summary>
	public void Advance(BranchingSplineParameter p, float distance, Func<BranchingSplineParameter, List<BranchingSplinePath>, BranchingSplinePath> controller) {
		p.spline = p.spline ?? splines[0];
		float length = p.spline.Length;
		p.parameter += (p.forward ? distance : -distance) / length;
		if (p.parameter >= 0f && p.parameter <= 1f) return;
		bool atEnd = p.parameter > 1f;
		float rest = (atEnd ? p.parameter - 1f : -p.parameter) * length;
		p.parameter = atEnd ? 1f : 0f;
		Vector3 junction = p.spline.GetPositionOnSpline(p.parameter);
		var paths = new List<BranchingSplinePath>();
		foreach (Spline s in splines) {
			if ((s != p.spline || atEnd) && Vector3.Distance(s.GetPositionOnSpline(0f), junction) < JunctionRadius) paths.Add(new BranchingSplinePath(s, true));
			if ((s != p.spline || !atEnd) && Vector3.Distance(s.GetPositionOnSpline(1f), junction) < JunctionRadius) paths.Add(new BranchingSplinePath(s, false));
		}
		if (paths.Count == 0) return;
		BranchingSplinePath path = controller(p, paths);
		p.spline = path.spline;
		p.parameter = path.fromStart ? 0f : 1f;
		p.forward = path.fromStart == (distance > 0f);
		Advance(p, Mathf.Sign(distance) * rest, controller);
	}
}

/// <summary>A spline leaving a junction, from its start node or from its end node.</summary>
public class BranchingSplinePath {
	public Spline spline;
	public bool fromStart;

	public BranchingSplinePath(Spline spline, bool fromStart) {
		this.spline = spline;
		this.fromStart = fromStart;
	}
}

/// <summary>Where on a branching spline: the spline, its param, and whether a positive distance moves the param up.</summary>
public class BranchingSplineParameter {
	public Spline spline;
	public float parameter;
	public bool forward = true;
}
