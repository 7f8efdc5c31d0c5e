/*
 * Keeps a shared static list of started stages, from which each stage removes itself on destroy,
 * and switches each stage's light object, whose active flag serves as the stage's active state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage: MonoBehaviour
{
    public GameObject light;

    public static List<Stage> stages = new List<Stage>();

    protected void Start()
    {
        // Stages begin with their light off, so isStageActive reads false until something turns it
        // on.
        SetLightPower(false);

        stages.Add(this);
    }

    private void OnDestroy()
    {
        stages.Remove(this);
    }

    public void SetLightPower(bool on)
    {
        light.gameObject.SetActive(on);
    }

    /// <summary>
    /// Only empties the list; stages still alive stay alive but are no longer listed.
    /// </summary>
    public static void OnGameResetted()
    {
        stages.Clear();
    }

    public virtual Vector3 GetStageCenter()
    {
        return transform.position;
    }

    public bool isStageActive
    {
        get
        {
            return light.gameObject.activeSelf;
        }
    }
}
