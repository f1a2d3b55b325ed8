// Stand-in for Vectrosity (VectorLine, LineType, Joins): a line keeps its points, material, width, type, joins and
// texture scale; drawing it puts an object named after the line, rendered with its material, in the scene, whose
// mesh holds the line's points with the texture coordinate along them.
using UnityEngine;

public enum LineType { Discrete, Continuous }
public enum Joins { None, Weld }

public class VectorLine {
	public string name;
	public Vector3[] points;
	public Material material;
	public float lineWidth;
	public LineType lineType;
	public Joins joins;
	public float textureScale;
	public GameObject vectorObject;

	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None) {
		this.name = name; this.points = points; this.material = material; lineWidth = width; this.lineType = lineType; this.joins = joins;
	}

	public void SetTextureScale(float scale) { textureScale = scale; }

	public void Draw3D() {
		if (!vectorObject) {
			vectorObject = new GameObject(name);
			vectorObject.AddComponent<MeshRenderer>().sharedMaterial = material;
			vectorObject.AddComponent<MeshFilter>().mesh = new Mesh();
		}
		float total = 0f, length = 0f;
		for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
		var uv = new Vector2[points.Length];
		for (int i = 0; i < points.Length; i++) {
			if (i > 0) length += Vector3.Distance(points[i - 1], points[i]);
			// stretched once over the line, or with a texture scale repeated every width / scale of length (dashes)
			uv[i] = new Vector2(textureScale > 0f ? length * textureScale / lineWidth : total > 0f ? length / total : 0f, 0f);
		}
		Mesh mesh = vectorObject.GetComponent<MeshFilter>().mesh;
		mesh.vertices = (Vector3[]) points.Clone();
		mesh.uv = uv;
	}
}
