/*
 * On start, gives the rigidbody one random push and spin, each axis drawn from -1 to 1 and scaled
 * by force or torque.
 */
using UnityEngine;

public class RigidbodyForceAtStart : MonoBehaviour
{
    public float force = 1;
    public float torque = 1;

	void Start()
	{
        rigidbody.AddForce(new Vector3(Random.Range(-1f, 1f) * force, Random.Range(-1f, 1f) * force , Random.Range(-1f, 1f) * force));
        rigidbody.AddTorque(new Vector3(Random.Range(-1f, 1f) * torque, Random.Range(-1f, 1f) * torque , Random.Range(-1f, 1f) * torque));
	}
}
