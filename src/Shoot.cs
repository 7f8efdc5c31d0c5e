using UnityEngine;

/// <summary>
/// The shot an instrument fires: it flies at its velocity for its lifetime and strikes the first
/// enemy of its shooter it touches, with the damage and knock-back that the timing gave it. With
/// no damage (in the menu) it only hits objects that react to hits.
/// </summary>
public class Shoot : MonoBehaviour
{
    private Vector3 velocity;
    private CharacterInterface shooter;
    private float damage;
    private float strength;
    private bool flying;

    public void StartShoot(Vector3 velocity, float lifetime, CharacterInterface shooter, float damage, float strength)
    {
        this.velocity = velocity;
        this.shooter = shooter;
        this.damage = damage;
        this.strength = strength;
        flying = true;
        Destroy(gameObject, lifetime);
    }

    void Update()
    {
        if (!flying)
        {
            return;
        }
        transform.position += velocity * Time.deltaTime;
        foreach (Collider2D c in Physics2D.OverlapCircleAll(transform.position, 0.3f))
        {
            CharacterInterface target = c.GetComponent<CharacterInterface>();
            if (target != null)
            {
                if (shooter == null || !shooter.IsEnemy(target) || damage <= 0)
                {
                    continue;
                }
                target.GiveDamage(damage, shooter);
                target.ThrowAndLock(velocity.normalized * strength * 5f, 0.2f, HitType.down_hit);
                Hit();
                return;
            }
            Hittable hittable = c.GetComponent<Hittable>();
            if (hittable != null)
            {
                hittable.OnHit();
                Hit();
                return;
            }
        }
    }

    private void Hit()
    {
        flying = false;
        Destroy(gameObject);
    }
}
