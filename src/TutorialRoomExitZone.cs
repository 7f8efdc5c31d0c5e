/*
 * Moves all players out of the tutorial room together. Once every registered character's position
 * lies inside insideColl and the shared cooldown has passed, it calls
 * CanvasMenu.ExitFromTutorialRoom and hands the turn back to TutorialRoomWaitZone by flipping the
 * two static flags together. While players gather, a counter object widens toward its authored
 * width and shows how many are inside. enabledColliders follows canGoOutside.
 */
using UnityEngine;

public class TutorialRoomExitZone : MonoBehaviour
{
    public GameObject enabledColliders;
    /// <summary>
    /// Static and written by both zones: this one clears it on exit, and TutorialRoomWaitZone sets
    /// it when players go in.
    /// </summary>
    public static bool canGoOutside = false;
    public Collider2D insideColl;
    public GameObject playerInsideCounter;
    /// <summary>
    /// Authored X scale of the counter, captured in Start before ResetPICSize collapses it to zero;
    /// stays 1 when there is no counter.
    /// </summary>
    private float startPICsizeX = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Starts as the opposite of the wait zone's static flag; when the wait zone's Start runs
        // later, it closes the exit itself.
        canGoOutside = !TutorialRoomWaitZone.canGoInside;
        enabledColliders.SetActive(canGoOutside);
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

        // Both zones read the same cooldown, so the move just made cannot be reversed by either
        // zone within the next second.
        if (Time.time <= TutorialRoomWaitZone.nextTutorialMove)
            return;

        if (canGoOutside)
        {
            // With no characters registered, ContainsAllPlayers returns true, so an empty list
            // exits at once.
            if (ContainsAllPlayers())
            {
                TutorialRoomWaitZone.nextTutorialMove = Time.time + 1f;
                CanvasMenu.ExitFromTutorialRoom();
                canGoOutside = false;
                TutorialRoomWaitZone.canGoInside = true;
                ResetPICSize();
            }
            else
            {
                if (playerInsideCounter)
                {
                    int pic = CountPlayerInside();
                    if (pic == 0)
                        ResetPICSize();
                    else
                    {
                        foreach (Transform t in playerInsideCounter.transform)
                            if (t.GetComponent<TextMesh>())
                                t.GetComponent<TextMesh>().text = pic.ToString();
                        playerInsideCounter.SetActive(true);
                        // Eases the width toward startPICsizeX with factor deltaTime * 20. In
                        // FixedUpdate with a 0.02 s step that is 0.4, so from 0 the width goes
                        // 0.4, 0.64, 0.784 toward 1.
                        playerInsideCounter.transform.localScale = new Vector3(
                            Mathf.Lerp(playerInsideCounter.transform.localScale.x, startPICsizeX, Time.deltaTime * 20f),
                            playerInsideCounter.transform.localScale.y,
                            playerInsideCounter.transform.localScale.z);
                    }
                }
            }
        }
        else
            ResetPICSize();

        // Reached only when no early return fired, so the collider state is not updated during map
        // moves, switches or the cooldown.
        if (canGoOutside)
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
        if (CharacterInterface.characters.Count == 0)
            return true;

        bool safe = true;
        // A null entry counts as outside, so the exit stays closed while the list holds one.
        foreach (CharacterInterface c in CharacterInterface.characters)
            if (c == null || ContainsPlayer(c) == false)
                safe = false;
        return safe;
    }

    public bool ContainsPlayer(CharacterInterface player)
    {
        // Tests only the character's pivot point, not its whole collider.
        return insideColl.OverlapPoint(player.transform.position);
    }
}
