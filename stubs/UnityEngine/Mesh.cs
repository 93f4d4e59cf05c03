// Stand-in for Unity's Mesh and MeshFilter: plain vertex data with bounds.
namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] meshVertices = new Vector3[0];

		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv1 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;

		public Mesh() { name = ""; }

		// setting the vertices recalculates the bounds
		public Vector3[] vertices {
			get { return meshVertices; }
			set {
				meshVertices = value;
				bounds = new Bounds();
				if (value.Length > 0) bounds = new Bounds(value[0], Vector3.zero);
				foreach (Vector3 v in value) bounds.Encapsulate(v);
			}
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}
}
