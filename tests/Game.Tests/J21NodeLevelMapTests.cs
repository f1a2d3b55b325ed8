/*
 * Tests that level-map nodes take the state of their levels and that lines are drawn between
 * nodes. Level builds a level with a state and the levels it needs, and Node builds a sprite with
 * locked, active and done animations for a set of level ids. After one frame, each node shows an
 * animation, solid "donebla" lines and dashed "notdone" lines link nodes whose levels depend on
 * each other, and a right-angle connection runs between two points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static J19TrophiesTests;

public class J21NodeLevelMapTests : GameTest {
	/// <summary>
	/// The ids listed in needed become the level's prerequisites, and lines follow these links.
	/// </summary>
	static LevelMapSetting Level(int id, LevelMapSettingState state, params int[] needed) {
		var level = new LevelMapSetting(id, "Level " + id, "testscene") { _state = state };
		level.AddNeededLevels(needed.ToList());
		return level;
	}

	static PackedSprite Node(string name, float x, params int[] levels) {
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, 0);
		var sprite = go.AddComponent<PackedSprite>();
		// A node shows its state by playing the animation of that name.
		sprite.animations = new[] { "locked", "active", "done" }.Select(a => new SpriteAnimation(a, 1, 0)).ToArray();
		go.AddComponent<LevelNodeBehaviour>()._levelIds = levels.ToList();
		return sprite;
	}

	[Fact]
	public void J21_NodesShowLevelStatesAndLines() {
		const LevelMapSettingState L = LevelMapSettingState.LOCKED, D = LevelMapSettingState.DONE;
		var full = new Material { name = "full" };
		var dashed = new Material { name = "dashed" };
		var nodes = new Dictionary<string, PackedSprite>();
		Host.Build(() => {
			var map = new GameObject("Map");
			var lines = map.AddComponent<LevelMapLinesBehaviour>();
			lines._enabledMaterial = full;
			lines._disabledMaterial = dashed;
			map.AddComponent<LevelMapBehaviour>()._levels = new List<LevelMapSetting> {
				Level(1, D), Level(2, L, 1), Level(3, L, 2), Level(5, D), Level(6, D, 3), Level(7, L, 3), Level(8, D), Level(9, L, 5),
				Level(4, D), Level(10, L, 4),
			};
			// a done level stays done; a node shows active before done before locked, whatever the order;
			// level 4 has no node, so no line leads to it
			nodes["A"] = Node("A", 0, 1);
			nodes["B"] = Node("B", 10, 2);
			nodes["C"] = Node("C", 20, 3);
			nodes["D"] = Node("D", 30, 7, 5);
			nodes["E"] = Node("E", 40, 8, 9, 10);
			var corner = new GameObject("From").AddComponent<Draw90ConnectionBehaviour>();
			corner._lineMaterial = full;
			corner._to = new GameObject("To");
			corner._to.transform.position = new Vector3(4, 2, 0);
		});
		Host.Step();

		// Sorted by key, the nodes A to E show done, active, locked, done, active.
		Assert.Equal(new[] { "done", "active", "locked", "done", "active" },
			nodes.OrderBy(n => n.Key).Select(n => n.Value.GetCurAnim().name));
		List<GameObject> done = Named("donebla"), notDone = Named("notdone");
		// Three links are between done levels and use the solid material; the two others use the
		// dashed one.
		Assert.Equal(3, done.Count);
		Assert.Equal(2, notDone.Count);
		Assert.All(notDone, l => Assert.Same(dashed, l.GetComponent<Renderer>().sharedMaterial));
		// The line from B at x 10 to A at the origin is stored as its end and start vertices.
		Assert.Contains(done, l => l.GetComponent<MeshFilter>().mesh.vertices.SequenceEqual(new[] { new Vector3(10, 0, 0), Vector3.zero }));
		Assert.Contains(notDone, l => l.GetComponent<MeshFilter>().mesh.vertices.SequenceEqual(new[] { new Vector3(20, 0, 0), new Vector3(10, 0, 0) }));
		// dashed: the texture repeats along the line instead of stretching once over it
		Assert.Equal(10f / (800 / 1280f * 20), notDone[0].GetComponent<MeshFilter>().mesh.uv[1].x, 3);
		// The right-angle line goes half the x distance, then the full y distance, then the rest
		// of x: (0,0) to (2,0) to (2,2) to (4,2).
		Assert.Contains(done, l => l.GetComponent<MeshFilter>().mesh.vertices.SequenceEqual(new[] {
			Vector3.zero, new Vector3(2, 0, 0), new Vector3(2, 2, 0), new Vector3(4, 2, 0) }));
	}
}
