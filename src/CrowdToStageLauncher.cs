using System;
using System.Collections.Generic;
using UnityEngine;

public class CrowdToStageLauncher : MonoBehaviour
{
    public static List<CrowdToStageLauncher> launchers = new List<CrowdToStageLauncher>();

    public void LaunchCharacterInStage(CharacterInterface character) { throw new NotImplementedException(); }
    public void LaunchItemInStage(GameObject item) { throw new NotImplementedException(); }
}
