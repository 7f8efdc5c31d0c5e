/*
 * Shows a lightning effect toward a target for a limited time. Fulminate records the target and an
 * end time. While time remains and the target is within 1.65 units, Update moves the effect's end
 * point onto the target; otherwise it hides the effect.
 */
using UnityEngine;

public class LightningBoltManager : MonoBehaviour
{
    public Transform startPos, endPos;
    public GameObject lightningEffect;

    private Transform target;
    private float fulminationEnd;
    /// <summary>
    /// Fixed range; beyond it the bolt is hidden even before its time runs out.
    /// </summary>
    public static float fulminationRadius { get { return 1.65f; } }

    void OnAwake()
    {
        Stop();
    }

    // Update is called once per frame
    void Update()
    {
        bool hasTarget = false;
        // Once the end time passes, hasTarget stays false and the effect is switched off.
        if(fulminationEnd > Time.time)
        {
            if(Vector3.Distance(transform.position, target.transform.position) < fulminationRadius)
            {
                hasTarget = true;
                endPos.transform.position = target.transform.position;
            }
        }

        if (lightningEffect)
        {
            if (hasTarget)
            {
                if (!lightningEffect.activeSelf) lightningEffect.SetActive(true);
            }
            else
            {
                if (lightningEffect.activeSelf) lightningEffect.SetActive(false);
            }
        }
    }

    public void Fulminate(GameObject target, float time)
    {
        if (target != null)
        {
            // When the target has its own manager, the bolt ends at that manager's start point
            // instead of the target's origin.
            this.target = (target.GetComponent<LightningBoltManager>()) ? target.GetComponent<LightningBoltManager>().startPos : target.transform;
            fulminationEnd = Time.time + time;
            lightningEffect.gameObject.SetActive(true);
        }
    }

    public void Stop()
    {
        // A zero end time makes Update treat the bolt as expired.
        fulminationEnd = 0;
        lightningEffect.gameObject.SetActive(false);
    }
}
