using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
