/*
 * Keeps a rigidbody kinematic until StartOrbiting pushes it sideways around the centre. After
 * that, each physics step pulls it inward, pushes it outward beyond the outer radius, caps its
 * speed and destroys it past the destroy radius. After game over it is blasted outward with
 * growing force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrbitingBody : MonoBehaviour
{
	private Rigidbody rigidBody;

	private float explosionTime = 5;
	private bool isOrbiting = false;
	private bool isExploding = false;

	void Awake()
	{
		rigidBody = GetComponent<Rigidbody>();
		rigidBody.isKinematic = true;
	}

	public void StartOrbiting() {
		isOrbiting = true;
		rigidBody.isKinematic = false;

		float dir = 1;

		Vector3 toCenter = (SceneManager.Instance.center.position - rigidBody.transform.position);

		// Rotating the centre direction 90° about Y gives a tangent, so the push starts a circular
		// path rather than a fall inward.
		Vector3 tangent = Quaternion.Euler(0, 90 * dir, 0) * toCenter;

		// Integer Random.Range gives a force of 200–449 and a torque of 2–19.
		float force = Random.Range(200, 450);

		rigidBody.AddForce(tangent.normalized * force);
		rigidBody.AddTorque(0, Random.Range(2, 20), 0);
	}

	void FixedUpdate()
	{
		if(!isOrbiting) return;
		if(rigidBody == null) return;
		if(GameManager.Instance.isGameOver) {
			ExplodeOutside();
		}

		Vector3 center = SceneManager.Instance.center.position;

		Vector3 toCenter = (center - rigidBody.transform.position);
		// Only horizontal distance counts toward the radii and the pull.
		toCenter.y = 0;

		float gravityScale = 10;

		if(toCenter.magnitude > SceneManager.Instance.destroyRadius) {
			Destroy(gameObject);
			return;
		}
		if(toCenter.magnitude > SceneManager.Instance.outerRadius) {
			gravityScale *= -1;
		}

		rigidBody.AddForce(toCenter.normalized * gravityScale);

		Vector3 vel = rigidBody.velocity;
		vel = vel.normalized * Mathf.Min(vel.magnitude, 10);
		rigidBody.velocity = vel;
		rigidBody.maxAngularVelocity = 2.0f;
	}

	public void ExplodeOutside() {
		if(rigidBody == null) return;
		if(!isOrbiting) return;
		if(isExploding) return;
		isExploding = true;
		StartCoroutine(ExplodeOutsideC());
	}

	IEnumerator ExplodeOutsideC() {
		while(true) {
			if(rigidBody == null) yield break;
			Vector3 center = SceneManager.Instance.center.position;
			Vector3 toCenter = (center - rigidBody.transform.position);
			// The force grows with the square of explosionTime, which starts at 5: 1000 on the
			// first frame and 1440 a second later.
			rigidBody.AddForce(-toCenter.normalized * Mathf.Pow(explosionTime, 2) * 40);
			explosionTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();

		}
	}
}
