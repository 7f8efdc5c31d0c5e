/*
 * Rescales the object each frame in step with the main camera's orthographic size relative to
 * GameCamera.minZoom. At that zoom with the defaults, the scale is 1 + 1 × 0.8 = 1.8.
 */
using UnityEngine;

public class ScaleWithCameraFOV : MonoBehaviour {
    [Range(0.1f, 10)]
    public float minScale = 1;
    [Range(0.1f, 5)]
    public float cameraSizeMultiplier = 0.8f;

	void Update () {
		if (CTools.mainCamera)
        {
            transform.localScale = Vector3.one * (minScale + (CTools.mainCamera.orthographicSize / GameCamera.minZoom) * cameraSizeMultiplier);
        }
	}
}
