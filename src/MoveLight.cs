/*
 * Steers an object toward a random viewport point and gives it a random color, both refreshed
 * every half second through InvokeRepeating. Each frame, Update computes a seek force, caps it at
 * maxForce, divides it by mass, adds it to velocity and caps the velocity at maxSpeed.
 */
using UnityEngine;

public class MoveLight : MonoBehaviour
{
	public Vector3 velocity;
	public Vector3 acceleration;
	Vector3 steeringForce;
	Vector3 target;
	public float mass;
	public float maxForce;
	public float maxSpeed;

	void Awake()
	{
	}

	void Start()
	{
		InvokeRepeating("ChangeColor", 0.0f, 0.5f);
		InvokeRepeating("ChangeTarget", 0.0f, 0.5f);
	}

	void Update()
	{
		steeringForce = Seek2(target);
		Truncate(ref steeringForce, maxForce);
		steeringForce *= 1.0f / mass;
		velocity += steeringForce;
		Truncate(ref velocity, maxSpeed);
		transform.position += velocity * Time.deltaTime;
	}

	void ChangeColor(){
		Color colore = new Color(Random.Range(0.0f, 1.0f),  Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f );
		GetComponent<Renderer>().material.color = colore;
	}
	
	void ChangeTarget(){
        Vector3 posiz = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.0f, 1.0f),  Random.Range(0.0f, 1.0f), Camera.main.nearClipPlane));
		target = posiz;

		
	}
	
	Vector3 Seek2(Vector3 aTarget)
	{
		// The target's z is dropped to 0. The desired velocity is maxSpeed toward the target, and
		// subtracting the current velocity gives the correction.
		Vector3 newVelocity = new Vector3 (aTarget.x,aTarget.y,0f);
		newVelocity -= transform.position;
		newVelocity = newVelocity.normalized;
		newVelocity *= maxSpeed;
		newVelocity -= velocity;
		return newVelocity;
	}
	
	void Truncate(ref Vector3 vector, float max)
	{
		float i;
		// Scale factor is min(max / magnitude, 1); e.g. magnitude 10 with max 4 scales by 0.4 to
		// length 4.
		i = max / vector.magnitude;
		i = i < 1.0f ? i : 1.0f;
		vector *= i;
	}





}
