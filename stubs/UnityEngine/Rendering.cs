// Stand-in for the Unity engine (rendering, particles, lights, camera, audio): not the engine and no
// renderer; each keeps the state the game sets (colours, floats, playing) so that it can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Reads nothing in this stub; Unity copies pixels from the screen into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// Gives six bytes, not an encoded image as Unity does; width and height are each cut to
		/// one byte.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G', (byte) width, (byte) height }; }
	}
	public enum TextureFormat { RGB24, ARGB32 }

	public class Material : Object {
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source) { CopyFrom(source); }
		internal void CopyFrom(Material m) {
			foreach (var kv in m._colors) _colors[kv.Key] = kv.Value;
			foreach (var kv in m._floats) _floats[kv.Key] = kv.Value;
			name = m.name;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color c) { _colors[property] = c; }
		public Color GetColor(string property) { return _colors.TryGetValue(property, out Color c) ? c : Color.white; }
		public void SetFloat(string property, float f) { _floats[property] = f; }
		public float GetFloat(string property) { return _floats.TryGetValue(property, out float f) ? f : 0f; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material _shared;
		[NonSerialized] bool _instanced;
		public Material sharedMaterial { get { return _shared; } set { _shared = value; _instanced = false; } }
		/// <summary>As in the engine, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material {
			get {
				if (!_instanced) { _shared = _shared == null ? new Material() : new Material(_shared); _instanced = true; }
				return _shared;
			}
			set { _shared = value; _instanced = true; }
		}
		/// <summary>
		/// Only enabled and active count here; in Unity this means that some camera actually sees
		/// the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// A box of the object's world scale at its position; Unity takes a renderer's bounds from
		/// its mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
	}
	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class ParticleSystem : Component {
		bool _playing = true;
		[System.NonSerialized] float _startedAt = Time.time; // plays from its creation (an Instantiate too)
		public bool loop = true;
		public float duration = 1f;
		public float startLifetime = 1f;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { _playing = true; _startedAt = Time.time; }
		public void Stop() { _playing = false; }
		/// <summary>
		/// withChildren is ignored here, so child systems keep playing; Unity stops them too.
		/// </summary>
		public void Stop(bool withChildren) { _playing = false; }
		public void Pause() { _playing = false; }
		public void Clear() { }
		/// <summary>Alive while playing: looping systems until stopped, others for duration plus lifetime; with children, while any is.</summary>
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) {
			if (withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false))) return true;
			if (!_playing) return false;
			return loop || Time.time - _startedAt < duration + startLifetime;
		}
	}
	public class ParticleSystemRenderer : Renderer {
		public Mesh mesh;
	}

	public class Light : Component {
		public bool enabled = true;
		public Color color = Color.white;
	}

	/// <summary>An orthographic or perspective camera; Camera.main is the enabled one tagged MainCamera.</summary>
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public static Camera main {
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera")); }
		}
		public static Camera current { get { return main; } }
		public float aspect { get { return (float) Screen.width / Screen.height; } }
		public Ray ScreenPointToRay(Vector3 p) {
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			if (orthographic) {
				Vector3 o = transform.position + transform.right * (nx * orthographicSize * aspect) + transform.up * (ny * orthographicSize);
				return new Ray(o, transform.forward);
			}
			float t = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = transform.forward + transform.right * (nx * t * aspect) + transform.up * (ny * t);
			return new Ray(transform.position, d);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float ex = orthographicSize * aspect, ey = orthographicSize;
			if (!orthographic) {
				float t = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
				ex = l.z * t * aspect; ey = l.z * t;
			}
			return new Vector3((l.x / ex + 1f) * 0.5f * Screen.width, (l.y / ey + 1f) * 0.5f * Screen.height, l.z);
		}
	}

	public class AudioClip : Object {
		public float length = 1f;
	}
	/// <summary>No sound device: keeps the clip, volume and pitch the game sets.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public void Play() { }
		public void Stop() { }
		public void Pause() { }
	}
}
