/*
 * Each frame, sets the local position to offset plus a sine bob along the transform's up vector.
 */
using UnityEngine;

public class WobblePath : MonoBehaviour
{
	public Vector3 offset;

	public float speed = 10f;

	public float amplitude = 1f;

	private void Update()
	{
		base.transform.localPosition = offset + base.transform.up * Mathf.Sin(Time.time * speed) * amplitude;
	}
}
