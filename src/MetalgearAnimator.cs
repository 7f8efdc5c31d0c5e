using UnityEngine;

public class MetalgearAnimator : MonoBehaviour {
	[Range(-100f, 100f)]
	public float speed = 5f;

	// Update is called once per frame
	void Update () {
		// Angle derives from elapsed time, not accumulated; speed 5 at 10s gives 50 degrees.
		transform.localEulerAngles = new Vector3(0, 0, Time.time * speed);
	}
}
