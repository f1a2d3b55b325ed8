// Stand-in for Vectrosity (VectorLine, LineType, Joins): a line keeps its points, material, width, type, joins and
// texture scale; drawing it puts an object named after the line, rendered with its material, in the scene.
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
	public int drawCount;
	public GameObject vectorObject;

	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None) {
		this.name = name; this.points = points; this.material = material; lineWidth = width; this.lineType = lineType; this.joins = joins;
	}

	public void SetTextureScale(float scale) { textureScale = scale; }

	public void Draw3D() {
		if (!vectorObject) {
			vectorObject = new GameObject(name);
			vectorObject.AddComponent<MeshRenderer>().sharedMaterial = material;
		}
		drawCount++;
	}
}
