// Stand-in for Unity's renderers and Material: plain state (enabled, bounds, material colour); nothing is drawn.
namespace UnityEngine {
	public class Material : Object {
		internal Renderer owner;

		public Color color = Color.white;

		internal Material() { name = "Default-Diffuse"; }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;

		// Like Unity: the first use gives this renderer its own copy of the shared material.
		public Material material {
			get {
				if (sharedMaterial == null) sharedMaterial = new Material();
				if (sharedMaterial.owner != this) {
					Material copy = new Material(sharedMaterial);
					copy.name = sharedMaterial.name + " (Instance)";
					copy.owner = this;
					sharedMaterial = copy;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		// the world box around the object's mesh (an empty box at its position without one)
		public Bounds bounds {
			get {
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				return Bounds.Transformed(filter.sharedMesh.bounds, transform.localToWorldMatrix);
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class TrailRenderer : Renderer {
	}
}
