/*
 * Moves all players into the tutorial room. When every registered character's position lies inside
 * insideColl and the shared cooldown has passed, it calls CanvasMenu.GoOnTutorialRoom, closes
 * itself and opens TutorialRoomExitZone through the static flags. It owns nextTutorialMove, the
 * cooldown both zones read and write. While the group gathers, a counter object shows how many
 * players are inside, and enabledColliders follows canGoInside.
 */
using UnityEngine;

public class TutorialRoomWaitZone : MonoBehaviour
{
    public GameObject enabledColliders;
    public static bool canGoInside = true;
    public Collider2D insideColl;
    public GameObject playerInsideCounter;
    private float startPICsizeX = 1;
    /// <summary>
    /// Time.time after which either zone may trigger a move. It is set one second ahead on each
    /// move.
    /// </summary>
    public static float nextTutorialMove = 0f;

    // Start is called before the first frame update
    void Start()
    {
        // Forced true on every scene load, because static values survive scene reloads; the exit
        // zone closes with it, whichever Start runs first.
        canGoInside = true;
        TutorialRoomExitZone.canGoOutside = false;
        enabledColliders.SetActive(canGoInside);
        if (playerInsideCounter)
            startPICsizeX = playerInsideCounter.transform.localScale.x;
        ResetPICSize();
    }

    private void ResetPICSize()
    {
        if (playerInsideCounter)
        {
            playerInsideCounter.transform.localScale = new Vector3(
                0f, 
                playerInsideCounter.transform.localScale.y, 
                playerInsideCounter.transform.localScale.z);
            if (playerInsideCounter.activeSelf)
                playerInsideCounter.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (CanvasMenu.isMapMoving)
            return;
        if (CanvasMenu.IsSwitching())
            return;

        // The comparison is inclusive, so at exactly nextTutorialMove the zone still waits.
        if (Time.time <= nextTutorialMove)
            return;

        if (canGoInside)
        {
            if(ContainsAllPlayers())
            {
                nextTutorialMove = Time.time + 1f;
                CanvasMenu.GoOnTutorialRoom();
                ResetPICSize();
                canGoInside = false;
                // The exit zone acts on this flag on a later physics step, once the one-second
                // cooldown has passed.
                TutorialRoomExitZone.canGoOutside = true;
                ResetPICSize();
            }
            else if (playerInsideCounter)
            {
                int pic = CountPlayerInside();
                if (pic == 0)
                    ResetPICSize();
                else
                {
                    // Writes the count into every child that holds a TextMesh; other children are
                    // skipped.
                    foreach (Transform t in playerInsideCounter.transform)
                        if (t.GetComponent<TextMesh>())
                            t.GetComponent<TextMesh>().text = pic.ToString();
                    playerInsideCounter.SetActive(true);
                    playerInsideCounter.transform.localScale = new Vector3(
                        Mathf.Lerp(playerInsideCounter.transform.localScale.x, startPICsizeX, Time.deltaTime * 20f),
                        playerInsideCounter.transform.localScale.y,
                        playerInsideCounter.transform.localScale.z);
                }
            }
        }
        else
            ResetPICSize();

        if (canGoInside)
        {
            if (!enabledColliders.activeSelf)
                enabledColliders.SetActive(true);
        }
        else
        {
            if (enabledColliders.activeSelf)
                enabledColliders.SetActive(false);
        }
    }
    private int CountPlayerInside()
    {
        if (CharacterInterface.characters.Count == 0)
            return 0;

        int safe = 0;
        foreach (CharacterInterface c in CharacterInterface.characters)
            if (c != null && ContainsPlayer(c) == true)
                safe++;
        return safe;
    }
    private bool ContainsAllPlayers()
    {
        // An empty character list returns false here, so no one is moved in without players. The
        // exit zone treats an empty list as everyone inside.
        if (CharacterInterface.characters.Count == 0)
            return false;

        bool safe = true;
        foreach (CharacterInterface c in CharacterInterface.characters)
            if (c == null || ContainsPlayer(c) == false)
                safe = false;
        return safe;
    }

    public bool ContainsPlayer(CharacterInterface player)
    {
        // Tests only the character's pivot point against insideColl.
        return insideColl.OverlapPoint(player.transform.position);
    }
}
