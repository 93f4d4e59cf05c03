using UnityEngine;

/// <summary>
/// The caller must size the buffers to the total vertex and index counts of all instances. Each
/// instance fills one contiguous block.
/// </summary>
public class MeshData
{
	public Vector3[] vertices;
	public Vector3[] normals;
	public Vector4[] tangents;
	public Vector2[] uv;
	public Vector2[] uv1;
	public Color[] colors;
	public int[] triangles;
	
	//Initialise the vertex data arrays with their correct sizes
	public MeshData (int vertexCount, int triangleCount)
	{
		vertices = new Vector3[vertexCount];
		normals = new Vector3[vertexCount];
		tangents = new Vector4[vertexCount];
		uv = new Vector2[vertexCount];
		uv1 = new Vector2[vertexCount];
		colors = new Color[vertexCount];
		triangles = new int[triangleCount];
	}
	
	//Copy mesh data in the order of: vertices, normals, tangents, uv, uv1, colors with just triangles at the end
	//Copy all vertices in a transformed manner and copy all triangles over with a modified index (+ the current amount of vertices in a [worker] thread)
	public void CombineThreadRun (System.Object data)
	{
		LevelMeshCombiner.MeshInstance[] combines = (LevelMeshCombiner.MeshInstance[])data;
		
		// Each attribute pass restarts at 0, so instance k occupies the same block in every array.
		int offset = 0;
		foreach (LevelMeshCombiner.MeshInstance combine in combines)
		{
			Copy (combine.vertexCount, combine.vertices, this.vertices, ref offset, combine.transform);
		}
		offset = 0;
		foreach (LevelMeshCombiner.MeshInstance combine in combines)
		{
			Matrix4x4 transform = combine.transform;
			// The inverse transpose keeps normals perpendicular to surfaces under non-uniform
			// scale.
			transform = transform.inverse.transpose;
			CopyNormal (combine.vertexCount, combine.normals, this.normals, ref offset, transform);
		}
		offset = 0;
		foreach (LevelMeshCombiner.MeshInstance combine in combines)
		{
			// Tangents lie in the surface, so they take the model matrix itself, as vertices do.
			CopyTangents (combine.vertexCount, combine.tangents, this.tangents, ref offset, combine.transform);
		}
		offset = 0;
		foreach (LevelMeshCombiner.MeshInstance combine in combines)
		{
			Copy (combine.vertexCount, combine.uv, this.uv, ref offset);
		}
		offset = 0;
		foreach (LevelMeshCombiner.MeshInstance combine in combines)
		{
			Copy (combine.vertexCount, combine.uv1, this.uv1, ref offset);
		}
		offset = 0;
		foreach (LevelMeshCombiner.MeshInstance combine in combines)
		{
			CopyColors (combine.vertexCount, combine.colors, this.colors, ref offset);
		}
		
		int triangleoffset = 0;
		int indexoffset = 0;
		foreach (LevelMeshCombiner.MeshInstance combine in combines)
		{
			int[] ts = combine.triangles;
			for (int i=0; i < ts.Length; ++i)
			{
				// Indices shift by the vertices already placed. If the first instance has 4
				// vertices, the second instance's index 0 becomes 4.
				this.triangles[i + triangleoffset] = ts[i] + indexoffset;
			}
			triangleoffset += ts.Length;
			indexoffset += combine.vertexCount;
		}
	}
	
	// takes a game object and a given mesh data and turns the buffer data into a mesh
	public void CombineMeshes (GameObject go, LevelMeshCombiner.MeshInstance[] combines)
	{
		CombineThreadRun(combines);
		
		Mesh combinedMesh = new Mesh();
		combinedMesh.name = "combinedMesh";
		// Vertices go in before triangles because Unity rejects indices beyond the current vertex
		// count.
		combinedMesh.vertices = vertices;
		combinedMesh.triangles = triangles;
		combinedMesh.tangents = tangents;
		combinedMesh.normals = normals;
		combinedMesh.uv = uv;
		combinedMesh.uv1 = uv1;
		combinedMesh.colors = colors;
		
		// The object must carry a MeshFilter.
		MeshFilter go_mf = (MeshFilter)go.GetComponent(typeof(MeshFilter));
		go_mf.sharedMesh = combinedMesh;
	}
	
	//Copy content into a data section
	private static void Copy (int vertexcount, Vector3[] src, Vector3[] dst, ref int offset, Matrix4x4 transform)
	{
		for (int i = 0; i < src.Length; ++i)
		{
			dst[i + offset] = transform.MultiplyPoint(src[i]);
		}
		// Offset advances by vertexcount, not src.Length, so a short or empty source leaves its
		// slots at default values.
		offset += vertexcount;
	}
	
	//Copy normal into a data section
	private static void CopyNormal (int vertexcount, Vector3[] src, Vector3[] dst, ref int offset, Matrix4x4 transform)
	{
		for (int i = 0; i < src.Length; ++i)
		{
			// MultiplyVector ignores translation, unlike MultiplyPoint. The result is renormalised
			// after scaling.
			dst[i + offset] = (transform.MultiplyVector(src[i])).normalized;
		}
		offset += vertexcount;
	}
	
	private static void Copy (int vertexcount, Vector2[] src, Vector2[] dst, ref int offset)
	{
		for (int i = 0; i < src.Length; ++i)
		{
			dst[i + offset] = src[i];
		}
		offset += vertexcount;
	}
	
	//Copy colors into a data section
	private static void CopyColors (int vertexcount, Color[] src, Color[] dst, ref int offset)
	{
		for (int i = 0; i < src.Length; ++i)
		{
			dst[i + offset] = src[i];
		}
		offset += vertexcount;
	}
	
	//Copy tangents into a data section
	private static void CopyTangents (int vertexcount, Vector4[] src, Vector4[] dst, ref int offset, Matrix4x4 transform)
	{
		for (int i = 0; i < src.Length; ++i)
		{
			Vector3 tangent = new Vector3(src[i].x, src[i].y, src[i].z);
			tangent = (transform.MultiplyVector(tangent)).normalized;
			// w is kept untransformed because Unity uses its sign for the bitangent direction.
			dst[i + offset] = new Vector4(tangent.x, tangent.y, tangent.z, src[i].w);
		}
		offset += vertexcount;
	}
}
