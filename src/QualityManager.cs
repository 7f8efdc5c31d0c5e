/*
 * Turns a quality level into post-processing settings on the main camera's PostProcessingBehaviour
 * profile, and does nothing when there is no main camera or no such component.
 */
using UnityEngine;

using UnityEngine.PostProcessing;

public class QualityManager {
    public static void SetQuality(int level) {
        if (CTools.mainCamera && CTools.mainCamera.GetComponent<PostProcessingBehaviour>()) {
            switch (level) {
                case 0:
                    CTools.mainCamera.GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = true;
                    CTools.mainCamera.GetComponent<PostProcessingBehaviour>().profile.grain.enabled = true;
                    break;
                // Any level other than 0 and 2, such as 5 or -1, falls through to the level 1
                // settings: bloom off, grain on.
                default:
                case 1:
                    CTools.mainCamera.GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = false;
                    CTools.mainCamera.GetComponent<PostProcessingBehaviour>().profile.grain.enabled = true;
                    break;
                case 2:
                    CTools.mainCamera.GetComponent<PostProcessingBehaviour>().profile.bloom.enabled = false;
                    CTools.mainCamera.GetComponent<PostProcessingBehaviour>().profile.grain.enabled = false;
                    break;
            }
            // The behaviour is switched on after every change, so level 2 still leaves it enabled
            // with both effects off.
            CTools.mainCamera.GetComponent<PostProcessingBehaviour>().enabled = true;
        }
    }
}
