/*
 * Pulls every live particle of a system toward the CoinsText object each frame and kills particles
 * that reach it. The object re-parents itself under StorePanel at Start and destroys itself once
 * the system stops.
 */
using UnityEngine;

public class ParticleAttractor2 : MonoBehaviour {
	public ParticleSystem pSys;
	public bool worldSpaceParticles;
	public float attraction = 2f;
	public GameObject target;
	private ParticleSystem.Particle[] m_Particles;

	// Use this for initialization
	void Start () {
		transform.SetParent(GameObject.Find("StorePanel").transform);
	}

	void LateUpdate() {
		if (pSys == null) return;
		InitializeIfNeeded ();
		if (m_Particles.Length < 1) return;
		int count = pSys.GetParticles(m_Particles);
		Vector3 targetPos = GameObject.Find ("CoinsText").transform.position;
		// For local-space particles the target is made relative to the system's position, so the
		// particles and the target share one frame.
		if (!worldSpaceParticles) targetPos -= pSys.transform.position;  
		for (int i = 0; i < count; i++) {
			m_Particles [i].position = Vector3.MoveTowards (m_Particles [i].position, targetPos, Time.deltaTime * attraction);
			if (m_Particles[i].position == targetPos) {
				m_Particles [i].lifetime = 0;
			}
		} 
		if (pSys.isStopped) {
			Destroy (gameObject);
		}
		pSys.SetParticles(m_Particles, count); 
	}

	void InitializeIfNeeded() {
		if ((m_Particles == null) || (m_Particles.Length < pSys.maxParticles))
			m_Particles = new ParticleSystem.Particle[pSys.maxParticles];
	}
}
