/*
 * Gives static access to the van enabled most recently. EjectPlayer places a player at exitPos and
 * throws them, and ContainsPlayer tests a player's position against insideColl. StartVan plays the
 * start animation and turns on wheel frame cycling.
 */
using System.Collections;
using UnityEngine;

public class VanManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each van's OnEnable; the static methods use whichever van was enabled last.
    /// </summary>
    private static VanManager instance;
    public Transform exitPos;
    public Collider2D insideColl;
    private float lastX;
    public SpriteRenderer wheels;
    public Sprite[] wheelsAnim;
    private bool isMoving;

    private void OnEnable()
    {
        instance = this;
    }

    void Update()
    {
        // Frames advance seven times per second: the index is (int)(Time.time * 7) % length. With
        // four frames at 1.3 s that is 9 % 4 = 1.
        if (isMoving && wheels != null)
            if (wheelsAnim.Length > 0)
                if(wheels.sprite != wheelsAnim[(int)(Time.time * 7) % wheelsAnim.Length])
                    wheels.sprite = wheelsAnim[(int)(Time.time * 7) % wheelsAnim.Length];
    }

    private void LateUpdate()
    {
        lastX = transform.position.x;
    }

    public static void EjectPlayer(CharacterInterface player)
    {
        player.transform.position = instance.exitPos.position;
        player.Throw(new Vector2(10f, 5f), 1f);
    }

    public static bool ContainsPlayer(CharacterInterface player)
    {
        // A null player returns false before the collider test.
        if (player == null)
            return false;
        return instance.insideColl.OverlapPoint(player.transform.position);
    }

    public IEnumerator StartVan()
    {
        GetComponent<Animation>().Play("van_start");
        isMoving = true;
        // Waits for the clip's length, so a caller yielding on this coroutine resumes when the
        // start animation ends.
        yield return new WaitForSeconds(GetComponent<Animation>()["van_start"].length);
    }
}
