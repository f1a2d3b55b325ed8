/*
 * Tests spline-driven components on straight test splines. The main test builds animators, a
 * closest-point follower, a gravity simulator, a mesh with sine and twist modifiers, a node
 * creator, a branching-network walker and a point interpolator. It holds D and Up arrow for 0.6
 * seconds and compares each component with positions derived from speed and time. It then adds and
 * removes mesh nodes with Space and X. The second test runs each wrap mode from a start offset of
 * 1.3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J32SplineAnimationTests : GameTest {
	static Spline MakeSpline(params Vector3[] points) {
		var spline = new GameObject("Spline").AddComponent<Spline>();
		// Each position becomes a new node in argument order.
		foreach (Vector3 p in points) spline.AddSplineNode().transform.position = p;
		return spline;
	}
	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
	/// <summary>
	/// Compares by distance, 0.02 unless given, because positions come from frame-by-frame motion
	/// and are not exact.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float within = 0.02f) {
		Assert.True(Vector3.Distance(expected, actual) < within, "expected " + expected + ", was " + actual);
	}
	/// <summary>A straight spline along x, 20 long, with custom values 0, 1, 0.</summary>
	static Spline Line() {
		Spline line = MakeSpline(Vector3.zero, new Vector3(10, 0, 0), new Vector3(20, 0, 0));
		line.SplineNodes[1].customValue = 1f;
		return line;
	}

	[Fact]
	public void J32_ObjectsFollowSplinesNodesChangeJunctionsAreChosenModifiersScroll() {
		Spline line = null, drawn = null;
		SplineAnimator animator = null; SplineAnimatorCustomValue custom = null; CarAnimator car = null;
		SplineAnimatorClosestPoint closest = null; Rigidbody planet = null; SplineMesh mesh = null;
		NodeCreator marker = null; BranchingSplineDemo walker = null; Transform follower = null;
		Host.Build(() => {
			line = Line();
			(animator = Add<SplineAnimator>("Animator")).spline = line;
			(custom = Add<SplineAnimatorCustomValue>("Custom")).spline = line;
			(car = Add<CarAnimator>("Car")).spline = line;
			// At speed 0.25 per second, 0.6 seconds give parameter 0.15, which the position and
			// orientation checks below use.
			animator.speed = custom.speed = car.speed = 0.25f;
			(closest = Add<SplineAnimatorClosestPoint>("Closest")).spline = line;
			closest.target = new GameObject("Target").transform;
			closest.target.position = new Vector3(15, 4, 0);
			planet = Add<Rigidbody>("Planet");
			planet.position = new Vector3(10, 4, 0);
			planet.gameObject.AddComponent<SplineGravitySimulator>().spline = line;

			drawn = MakeSpline(new Vector3(0, 0, 5), new Vector3(2, 0, 5));
			(mesh = Add<SplineMesh>("Mesh")).spline = drawn;
			mesh.gameObject.AddComponent<AlterSineMeshModifier>().meshModifier = mesh.gameObject.AddComponent<SplineSineScaleModifier>();
			mesh.gameObject.AddComponent<AlterTwistMeshModifier>().meshModifier = mesh.gameObject.AddComponent<SplineTwistModifier>();
			(marker = Add<NodeCreator>("Marker")).spline = drawn;
			marker.splineMesh = mesh;

			(walker = Add<BranchingSplineDemo>("Walker")).bSpline = Add<BranchingSpline>("Network");
			walker.bSpline.splines = new[] {
				MakeSpline(new Vector3(0, 0, -10), new Vector3(5, 0, -10)),
				MakeSpline(new Vector3(5, 0, -10), new Vector3(5, 0, 0)),
				MakeSpline(new Vector3(5, 0, -10), new Vector3(15, 0, -10)),
			};

			var points = Add<VectorArrayInterpolation>("Points");
			points.vectorData = Enumerable.Range(0, 5).Select(i => new Vector3(0, i, 0)).ToArray();
			points.animatedObject = follower = new GameObject("Follower").transform;
		});
		Input.KeyDown(KeyCode.D);
		Input.KeyDown(KeyCode.UpArrow);
		Host.RunFor(0.6f);

		Near(line.GetPositionOnSpline(0.15f), animator.transform.position);
		Assert.Equal(line.GetOrientationOnSpline(0.15f), animator.transform.rotation);
		Assert.Equal(new Color(0.7f, 0, 0.3f), custom.GetComponent<Renderer>().material.color);
		Near(line.GetPositionOnSpline(0.15f) + new Vector3(0, 0, 0.15f), car.transform.position); // half the lane width 0.3, to the left
		// The point on the x-axis line closest to the target at (15, 4, 0) is (15, 0, 0).
		Near(new Vector3(15, 0, 0), closest.transform.position, 0.1f);
		Assert.False(planet.useGravity);
		// The planet starts 4 above the line at x 10, loses normal gravity and is pulled straight
		// down. After 0.6 seconds y lies between 3.5 and 3.99 while x and z stay put.
		Assert.InRange(planet.position.y, 3.5f, 3.99f);
		Near(new Vector3(10, planet.position.y, 0), planet.position);
		// The marker's x of 2.4 is where Space adds the third node below, as the node check after
		// it shows.
		Near(new Vector3(2.4f, 0, 0), marker.transform.position);
		Assert.Contains(walker.bParam.spline, walker.bSpline.splines.Skip(1)); // 1 of 6 units past the junction, on one of its two ways on
		Near(walker.bParam.spline.GetPositionOnSpline(0.1f), walker.transform.position);
		Near(new Vector3(0, 2.4f, 0), follower.position);
		Assert.Equal(1.2f, mesh.GetComponent<SplineSineScaleModifier>().offset, 3);
		Assert.Equal(Mathf.Pow(Mathf.Sin(Time.time) * 0.75f, 2) + 0.5f, mesh.GetComponent<SplineSineScaleModifier>().sinMultiplicator, 4);
		Assert.Equal(0.06f, mesh.GetComponent<SplineTwistModifier>().twistOffset, 4);

		Input.KeyUp(KeyCode.D);
		Input.KeyUp(KeyCode.UpArrow);
		Input.KeyDown(KeyCode.Space);
		Host.Step();
		// Space adds a node at the marker, giving three nodes and 13 mesh segments. X then removes
		// the first node, leaving two nodes and 10 segments.
		Assert.Equal(new[] { 0f, 2f, 2.4f }, drawn.SplineNodes.Select(n => (float) System.Math.Round(n.transform.position.x, 3)));
		Assert.Equal(13, mesh.segmentCount);
		Input.KeyDown(KeyCode.X);
		Host.Step();
		Assert.Equal(new[] { 2f, 2.4f }, drawn.SplineNodes.Select(n => (float) System.Math.Round(n.transform.position.x, 3)));
		Assert.Equal(10, mesh.segmentCount);
	}

	[Fact]
	public void WrapModesClampLoopAndPingPongTheSplineParameterOfEachAnimator() {
		// Each pair is a wrap mode and the parameter expected from 1.3: clamp stops at 1, loop
		// gives 0.3, and ping-pong turns back to 2 - 1.3 = 0.7.
		var modes = new[] { (WrapMode.Clamp, 1f), (WrapMode.Loop, 0.3f), (WrapMode.PingPong, 0.7f) };
		foreach ((WrapMode mode, float param) in modes) {
			Restart();
			Spline line = null;
			Component[] animators = null;
			Host.Build(() => {
				line = Line();
				var a = Add<SplineAnimator>("A");
				var c = Add<SplineAnimatorCustomValue>("C");
				var car = Add<CarAnimator>("Car");
				var near = Add<SplineAnimatorClosestPoint>("Near");
				a.spline = c.spline = car.spline = near.spline = line;
				a.wrapMode = c.wrapMode = car.wrapMode = near.wMode = mode;
				// Speed 0 leaves only the offset, so the parameter is 1.3 before wrapping. The
				// closest-point animator reaches the same 1.3 as the target's 0.9 plus its 0.4
				// offset.
				a.speed = c.speed = car.speed = 0f;
				a.offSet = c.offSet = car.passedTime = 1.3f;
				near.target = new GameObject("Target").transform;
				near.target.position = line.GetPositionOnSpline(0.9f);
				near.offset = 0.4f;
				animators = new Component[] { a, c, car, near };
			});
			Host.Step();
			foreach (Component a in animators) Assert.True(Mathf.Abs(line.GetPositionOnSpline(param).x - a.transform.position.x) < 0.01f, mode + " " + a.name);
		}
	}
}
