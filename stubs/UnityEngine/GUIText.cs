// Stand-in for Unity's GUIText: the text and its material's colour; nothing is drawn.
namespace UnityEngine {
	public class GUIText : Behaviour {
		Material textMaterial;

		public string text = "";

		public Material material {
			get {
				if (textMaterial == null) textMaterial = new Material();
				return textMaterial;
			}
		}
	}
}
