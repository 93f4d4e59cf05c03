// Stand-in for Unity's (legacy) ParticleEmitter: whether it emits; no particles exist.
namespace UnityEngine {
	public class ParticleEmitter : Component {
		public bool emit = true;
	}
}
