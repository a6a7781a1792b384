// Stand-in for Particle Playground's particle system (ParticlePlayground.PlaygroundParticlesC): it keeps its overflow offset.
using UnityEngine;

namespace ParticlePlayground {
	public class PlaygroundParticlesC : MonoBehaviour {
		public Vector3 overflowOffset;
	}
}
