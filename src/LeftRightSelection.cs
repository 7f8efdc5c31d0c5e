/*
 * Exposes four inspector-assigned events for left, right, up and down actions; nothing here
 * invokes them.
 */
using UnityEngine;
using UnityEngine.Events;

public class LeftRightSelection : MonoBehaviour
{
    public UnityEvent OnActionChangedLeft;
    public UnityEvent OnActionChangedRight;

    public UnityEvent OnActionChangedUp;
    public UnityEvent OnActionChangedDown;
}
