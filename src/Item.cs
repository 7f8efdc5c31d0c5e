using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something a fighter can pick up, hold, throw and use on the beat. Every item registers itself
/// in itemsOnStage while it exists. Using it heals or armours its holder, or strikes an enemy;
/// once its uses are spent the holder drops it for good.
/// </summary>
public class Item : MonoBehaviour
{
    public static List<Item> itemsOnStage = new List<Item>();

    public Rigidbody2D itemRigidBody;
    [Range(0.1f, 3f)]
    public float pickUpRange = 0.9f;
    public float heal = 0;
    public float armorDuration = 0;
    public float armorMaxThrow = 3f;
    public int uses = 1;
    /// <summary>
    /// An item that carries a LightningBoltManager strikes the nearest enemy in bolt range.
    /// </summary>
    public float boltDamage = 0;

    private CharacterInterface holder;

    void Awake()
    {
        if (itemRigidBody == null)
        {
            itemRigidBody = GetComponent<Rigidbody2D>();
        }
        itemsOnStage.Add(this);
    }

    void OnDestroy()
    {
        itemsOnStage.Remove(this);
    }

    public void Show()
    {
        foreach (SpriteRenderer r in GetComponents<SpriteRenderer>())
        {
            r.enabled = true;
        }
    }

    public void Hide()
    {
        foreach (SpriteRenderer r in GetComponents<SpriteRenderer>())
        {
            r.enabled = false;
        }
    }

    /// <summary>
    /// Back in the world: it falls, lands and can be taken again.
    /// </summary>
    public void EnablePhysic()
    {
        holder = null;
        itemRigidBody.simulated = true;
        foreach (Collider2D c in GetComponents<Collider2D>())
        {
            c.enabled = true;
        }
    }

    /// <summary>
    /// Held: it follows the hand and touches nothing.
    /// </summary>
    public void DisablePhysic()
    {
        itemRigidBody.velocity = Vector2.zero;
        itemRigidBody.simulated = false;
        foreach (Collider2D c in GetComponents<Collider2D>())
        {
            c.enabled = false;
        }
    }

    /// <summary>
    /// Not while someone holds it or a crowd launcher is still carrying it.
    /// </summary>
    public bool CanBePickedUp()
    {
        return holder == null && transform.parent == null && itemRigidBody.simulated;
    }

    public bool IsNearMe(Vector3 position)
    {
        return Vector2.Distance(position, transform.position) <= pickUpRange;
    }

    public void OnItemTaken(CharacterInterface character)
    {
        holder = character;
    }

    public void Use(CharacterInterface character)
    {
        if (heal > 0)
        {
            character.HealUp(heal);
        }
        if (armorDuration > 0)
        {
            character.GiveArmor(armorMaxThrow, armorDuration, CharacterInterface.defaultMaterial);
        }
        if (boltDamage > 0)
        {
            Strike(character);
        }
        uses--;
        if (uses <= 0)
        {
            character.RemoveItem();
        }
    }

    private void Strike(CharacterInterface character)
    {
        CharacterInterface enemy = character.GetEnemyInBoltRange();
        if (enemy != null)
        {
            GetComponent<LightningBoltManager>().Fulminate(enemy.gameObject, 0.5f);
            enemy.ThrowAndLock(new Vector2(Mathf.Sign(enemy.transform.position.x - character.transform.position.x) * 3f, 3f), 0.5f, HitType.electric_hit);
            enemy.GiveDamage(boltDamage, character);
        }
    }

    /// <summary>
    /// The AI drinks a healing item once it has lost a fifth of its life, puts armour on at
    /// once, and strikes when an enemy is in bolt range.
    /// </summary>
    public bool TryAIUse(AIController ai)
    {
        CharacterInterface character = ai.GetComponent<CharacterInterface>();
        if ((heal > 0 && character.characterLife <= 80) || armorDuration > 0 || (boltDamage > 0 && character.GetEnemyInBoltRange() != null))
        {
            Use(character);
            return true;
        }
        return false;
    }
}
