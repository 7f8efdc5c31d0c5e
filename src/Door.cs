/*
 * Implements a door that switches between an open and a closed object each time it is hit, if that
 * switch is allowed, playing a sound and a short particle effect when it changes.
 */
using UnityEngine;

public class Door : Hittable
{
    public bool canBeOpened = true, canBeClosed = true;
    public bool isOpened;
    public GameObject doorOpened, doorClosed;
    // Start is called before the first frame update
    void Start()
    {
        // Brings the two door objects in line with the inspector value of isOpened before the
        // first frame.
        UpdateDoorState();
    }
    public override void OnHit()
    {
        // A hit that is not allowed to change the state leaves the door as it is, with no sound or
        // effect.
        bool success = false;
        if (isOpened && canBeClosed)
        {
            SetDoorState(false);
            success = true;
        }
        else if (!isOpened && canBeOpened)
        {
            SetDoorState(true);
            success = true;
        }

        if (success)
        {
            PlayHitSound();
            ParticleSystem effect = Object.Instantiate(CTools.instance.hit_effect_1, transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
            // The effect object is removed after one run of its particle system.
            Destroy(effect.gameObject, effect.main.duration);
        }
    }
    /// <summary>
    /// Sets the current door State.
    /// </summary>
    public void SetDoorState(bool isOpened)
    {
        this.isOpened = isOpened;
        UpdateDoorState();
    }
    void UpdateDoorState()
    {
        doorOpened.gameObject.SetActive(isOpened);
        doorClosed.gameObject.SetActive(!isOpened);
    }
}
