/*
 * A pickup that grants the spaceCake power-up for 15 seconds.
 */
using UnityEngine;

public class SpaceCake : Consumable
{
	public override PowerUp PowerUpType()
	{
		return PowerUp.spaceCake;
	}

	public override float PowerUpDuration()
	{
		return 15f;
	}
}
