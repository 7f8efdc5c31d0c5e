/*
 * When the object wakes, deactivates the listed objects on platforms that are switched off for
 * them, with optional limits for editor-only or debug-build use.
 */
using UnityEngine;

public class DisactiveIfPlatform : MonoBehaviour
{
    public bool enableOnPC = true;
    public bool enableOnSwitch = true;
    public bool enableOnAndroid = true;
    public GameObject[] objects;
    [Header("Debug Settings")]
    public bool onlyOnEditor;
    public bool onlyIfIsDebugBuild;
    void Awake()
    {
        // The platform checks run when the debug limit is off, in a debug build, or in the editor;
        // otherwise nothing is changed.
        if (!onlyIfIsDebugBuild || (onlyIfIsDebugBuild && Debug.isDebugBuild || Application.isEditor))
        {
            // With onlyOnEditor set, the objects are turned off in every player build, whatever
            // the platform flags say.
            if(onlyOnEditor && !Application.isEditor)
            {
                foreach (GameObject g in objects)
                {
                    g.SetActive(false);
                }
                return;
            }

            // The editor counts as PC, so enableOnPC also governs play mode in the editor.
            bool pc = Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.OSXPlayer;
            bool switchConsole = Application.platform == RuntimePlatform.Switch;
            bool android = Application.platform == RuntimePlatform.Android;

            if(!enableOnPC && pc)
            {
                foreach (GameObject g in objects)
                {
                    g.SetActive(false);
                }
                return;
            }
            if (!enableOnSwitch && switchConsole)
            {
                foreach (GameObject g in objects)
                {
                    g.SetActive(false);
                }
                return;
            }
            if (!enableOnAndroid && android)
            {
                foreach (GameObject g in objects)
                {
                    g.SetActive(false);
                }
                return;
            }
        }
    }
}
