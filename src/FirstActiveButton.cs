/*
 * Selects this UI element when it is enabled and selects it again whenever the event system has no
 * selected object, or one without a Selectable, so menu navigation always has a starting point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class FirstActiveButton : MonoBehaviour
{
    /// <summary>
    /// The most recently enabled FirstActiveButton.
    /// </summary>
    public static FirstActiveButton last;

    private void OnEnable()
    {
        
        SelectThis();
        last = this;

    }


    private void FixedUpdate()
    {
        if (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>())
        {
            SelectThis();
            
        }
    }
    private void SelectThis()
    {
        CTools.SetSelectedUI(this.gameObject);
    }
}
