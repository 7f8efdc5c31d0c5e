/*
 * Base pickup that adds a trigger circle collider at Start and reports no power-up by default;
 * subclasses override the type and duration.
 */
using UnityEngine;

public class Consumable : MonoBehaviour
{
	public GameObject effect_taken;

	private bool taken;

	public bool canTake => !taken;

	public void Start()
	{
		CircleCollider2D circleCollider2D = base.gameObject.AddComponent<CircleCollider2D>();
		circleCollider2D.radius = 0.4f;
		circleCollider2D.offset = new Vector2(0f, circleCollider2D.radius * 0.8f);
		circleCollider2D.isTrigger = true;
	}

	public void Remove()
	{
		// taken is set before Destroy, so canTake is already false for the rest of this frame.
		taken = true;
		Object.Destroy(base.gameObject);
	}

	public virtual PowerUp PowerUpType()
	{
		return PowerUp.unknown;
	}

	public virtual float PowerUpDuration()
	{
		return 0f;
	}
}
