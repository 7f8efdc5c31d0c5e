/*
 * Watches key presses for two fixed letter sequences; completing the first calls CTools.UnlockAll
 * and CanvasMenu.instance.AssignMainController, and completing the second clears saved data.
 */
using UnityEngine;

public class CheatCodes : MonoBehaviour
{
    private string[] code_allUnlocker = new string[] { "c", "o", "r", "v", "o", "l", "o", "c", "k" };
    private string[] code_deleteAll = new string[] { "d", "e", "l", "e", "t", "e", "a", "l", "l" };
    /// <summary>
    /// Progress shared by both sequences: a key matching the expected letter of either sequence at
    /// this position advances it, and any other key press resets it to zero.
    /// </summary>
    int index;

    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (index < code_allUnlocker.Length && Input.GetKeyDown(code_allUnlocker[index]))
            {
                index++;

                if (index == code_allUnlocker.Length)
                {
                    CTools.UnlockAll();
                    CanvasMenu.instance.AssignMainController();
                }
            }
            else if (index < code_deleteAll.Length && Input.GetKeyDown(code_deleteAll[index]))
            {
                index++;

                if (index == code_deleteAll.Length)
                {
                    SavableData.ClearData();
                    Debug.Log("Data clear!");
                }
            }
            else
            {
                // After a sequence completes, index equals its length of 9, so the next key press
                // fails both checks and lands here.
                index = 0;
            }
        }
    }
}
