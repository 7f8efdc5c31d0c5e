using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pair of hands in the crowd: it holds up a fighter coming back from a death, or an item the
/// crowd throws, for a moment, then throws it onto the stage and goes. While it carries a fighter
/// it is the fighter's root, and the fighter's body does not simulate.
/// </summary>
public class CrowdToStageLauncher : MonoBehaviour
{
    public static List<CrowdToStageLauncher> launchers = new List<CrowdToStageLauncher>();

    public Transform hand;
    public float carryDuration = 1f;
    public float liftHeight = 1f;
    [Range(5f, 40f)]
    public float itemThrowSpeed = 22f;

    void Awake()
    {
        launchers.Add(this);
    }

    void OnDestroy()
    {
        launchers.Remove(this);
    }

    public void LaunchCharacterInStage(CharacterInterface character)
    {
        StartCoroutine(CarryCharacter(character));
    }

    public void LaunchItemInStage(GameObject item)
    {
        StartCoroutine(CarryItem(item));
    }

    IEnumerator CarryCharacter(CharacterInterface character)
    {
        Rigidbody2D body = character.rigidbody;
        body.velocity = Vector2.zero;
        body.simulated = false;
        character.transform.SetParent(transform);
        character.transform.position = hand.position;
        yield return Lift();
        character.transform.SetParent(null);
        body.simulated = true;
        character.ThrowInStage();
        Destroy(gameObject);
    }

    IEnumerator CarryItem(GameObject item)
    {
        Item it = item.GetComponent<Item>();
        if (it)
        {
            it.DisablePhysic();
        }
        item.transform.SetParent(transform);
        item.transform.position = hand.position;
        yield return Lift();
        item.transform.SetParent(null);
        if (it)
        {
            it.EnablePhysic();
        }
        Rigidbody2D body = item.GetComponent<Rigidbody2D>();
        if (body)
        {
            // Thrown up over the stage edge and toward the middle of the stage.
            body.velocity = new Vector2(-item.transform.position.x * 0.6f, itemThrowSpeed);
        }
        Destroy(gameObject);
    }

    IEnumerator Lift()
    {
        Vector3 start = transform.position;
        float startTime = Time.time;
        while (Time.time < startTime + carryDuration)
        {
            transform.position = start + Vector3.up * liftHeight * ((Time.time - startTime) / carryDuration);
            yield return new WaitForFixedUpdate();
        }
    }
}
