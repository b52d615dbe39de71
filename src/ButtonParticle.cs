using UnityEngine;

public class ButtonParticle : MonoBehaviour {
	public ParticleSystem pSys;
	public int coinsQuantity = 20;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Writes the settings onto pSys itself before cloning, so the copy emits coinsQuantity
	/// particles, 20 per second by default.
	/// </summary>
	public void createParticles(){
		pSys.maxParticles = coinsQuantity;
		pSys.emissionRate = coinsQuantity;
		Instantiate (pSys, new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 10), Quaternion.identity);
	}
}
