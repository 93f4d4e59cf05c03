using UnityEngine;

/// <summary>
/// Combines the static meshes of a level into one. Only the per-mesh input that MeshData reads
/// is kept here.
/// </summary>
public class LevelMeshCombiner : MonoBehaviour {
	
	/// <summary>
	/// One mesh to combine: its vertex data and the matrix that places it.
	/// </summary>
	public class MeshInstance {
		public int vertexCount;
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector4[] tangents;
		public Vector2[] uv;
		public Vector2[] uv1;
		public Color[] colors;
		public int[] triangles;
		public Matrix4x4 transform;
	}
}
