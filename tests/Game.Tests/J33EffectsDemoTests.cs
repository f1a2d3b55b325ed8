/*
 * Checks the effect demo scripts end to end. The test builds four prefabs and a scene with a
 * camera, a GUI that holds three of them and a clickable wall. It then presses two GUI buttons and
 * clicks the wall in one frame. The asserts cover where and how the clones face, the billboard
 * mesh, the light's toggles and how each clone ends: destroyed after a delay, destroyed once its
 * child stops, or only deactivated.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J33EffectsDemoTests : GameTest {
	/// <summary>An effect prefab: a particle system that plays once for the given seconds (plus half a second of lifetime).</summary>
	static GameObject Effect(string name, float seconds) {
		GameObject p = Host.Prefab(name);
		ParticleSystem ps = p.AddComponent<ParticleSystem>();
		ps.loop = false;
		ps.duration = seconds;
		ps.startLifetime = 0.5f;
		return p;
	}
	/// <summary>
	/// Scans every Transform so that any named object can be matched; gives null when none matches.
	/// </summary>
	static GameObject Find(string name) { return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name); }

	[Fact]
	public void J33_ButtonsAndWallClicksSpawnEffectsThatRunAndRemoveThemselves() {
		// Sparks is a plain object with no Effect call, so it keeps the default particle duration;
		// its parent smoke lasts only 0.5 s.
		GameObject smoke = Effect("Smoke", 0.5f), sparks = new GameObject("Sparks"), hit = Effect("Hit", 0.3f), flash = Effect("Flash", 9f);
		smoke.AddComponent<WFX_AutoDestructShuriken>();
		sparks.transform.SetParent(smoke.transform, false);
		sparks.AddComponent<ParticleSystem>().loop = false; // alive for 1.5 s
		hit.AddComponent<WFX_AutoDestructShuriken>().OnlyDeactivate = true;
		flash.AddComponent<WFX_Demo_DeleteAfterDelay>().delay = 1f;
		flash.AddComponent<WFX_Demo_RandomDir>();
		flash.AddComponent<Light>();
		flash.AddComponent<WFX_LightFlicker>().time = 0.1f;
		var quad = new Mesh { vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) } };
		flash.AddComponent<ParticleSystemRenderer>().mesh = quad;
		flash.AddComponent<WFX_ParticleMeshBillboard>();
		Host.Build(() => {
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>().orthographic = false;
			camera.transform.position = new Vector3(0, 0, -10);
			new GameObject("GUI").AddComponent<demoGUI>().explosions = new[] { smoke, flash, hit };
			var wall = new GameObject("Wall");
			wall.transform.position = new Vector3(0, 0, 5);
			wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			wall.AddComponent<WFX_Demo_Wall>().demo = wall.AddComponent<WFX_Demo>();
			wall.GetComponent<WFX_Demo>().particles = new[] { hit };
		});
		Host.ClickedGUI.Add("Smoke");
		Host.ClickedGUI.Add("Flash");
		// The press lands on the wall point (2, 1, 5), as seen from the camera at (0, 0, -10).
		Input.MouseDown(Camera.main.WorldToScreenPoint(new Vector3(2, 1, 5)));
		Host.Step();
		Input.MouseUp(Input.mousePosition);
		Host.Step(); // the new effects are rendered once

		GameObject smokeCopy = Find("Smoke(Clone)"), flashCopy = Find("Flash(Clone)"), hitCopy = Find("Hit(Clone)");
		Assert.Equal(new Vector3(0, 2, 0), smokeCopy.transform.position);
		// Traced: the ray has direction (2, 1, 15). The wall's front face is at z = 5 - 1/2 = 4.5,
		// which it reaches after 14.5 of 15 z units, giving x = 2·14.5/15 and y = 14.5/15.
		Assert.Equal(new Vector3(2 * 14.5f / 15, 14.5f / 15, 4.5f), hitCopy.transform.position); // where the ray meets the front face
		Assert.Equal(Vector3.back, hitCopy.transform.forward); // facing out of the wall
		Assert.Equal(0f, flashCopy.transform.forward.y, 4); // turned about the vertical only
		Assert.NotEqual(Vector3.forward, flashCopy.transform.forward);
		// The clone's mesh is stored counter-rotated: turning its vertices by the clone's rotation
		// gives back the quad.
		Assert.Equal(quad.vertices, flashCopy.GetComponent<ParticleSystemRenderer>().mesh.vertices.Select(v => flashCopy.transform.rotation * v));
		Assert.Equal(-1f, quad.vertices[0].x); // the prefab's mesh is left as it was

		int flickers = 0;
		bool lit = flashCopy.GetComponent<Light>().enabled;
		// Counts each change of the light's enabled flag until the flash clone is destroyed.
		Host.RunUntil(() => {
			if (flashCopy && flashCopy.GetComponent<Light>().enabled != lit) { lit = !lit; flickers++; }
			return !flashCopy;
		});
		// The clone goes when its 1 s delay runs out, long before the 9 s particle duration.
		Assert.InRange(Time.time, 1f, 1.05f);
		// 1 s with a 0.1 s flicker time gives about 10 toggles; the range allows for frame timing.
		Assert.InRange(flickers, 8, 11);
		Assert.True(smokeCopy); // done, but its sparks still play
		// Extra time for the child sparks to finish, after which the smoke clone goes with them.
		Host.RunFor(1.5f);
		Assert.False(smokeCopy);
		Assert.True(hitCopy && !hitCopy.activeSelf);
	}
}
