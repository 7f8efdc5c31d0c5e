/*
 * Pushes any attached rigidbody inside this trigger upward on each stay call while its vertical
 * speed stays below maxYVelocity.
 */
using UnityEngine;

public class NoGravityZone : MonoBehaviour
{
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.attachedRigidbody && other.attachedRigidbody.velocity.y < maxYVelocity)
		{			
			other.attachedRigidbody.AddForce(Vector2.up * maxYAceleration * Time.deltaTime * 1000);
		}
	}

	public float maxYVelocity = 5;
	public float maxYAceleration = 10;
}
