/*
 * Destroys its GameObject lifetime seconds after Start runs.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
	public float lifetime;

	private void Start()
	{
		Destroy(gameObject, lifetime);
	}
}
