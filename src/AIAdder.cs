/*
 * Turns a hittable menu button into a control that fills or frees AI slots in the CanvasMenu
 * player selector list. A hit picks the action from ai_add_type, starts a quarter-second fade from
 * yellow or red back to white, plays a sound and spawns a hit particle effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIAdder : Hittable
{
	public enum AInumber
	{
		add,
		remove
	}

	public AInumber ai_add_type;

	public Transform hitPosition;

	public override void OnHit()
	{
		if (ai_add_type == AInumber.add)
		{
			StartCoroutine(PressButton(Color.yellow));
			AddAI();
		}
		else
		{
			StartCoroutine(PressButton(Color.red));
			RemoveAI();
		}
		PlayHitSound();
		ParticleSystem effect = Object.Instantiate(CTools.instance.hit_effect_1, hitPosition.position, Quaternion.identity).GetComponent<ParticleSystem>();
		// The spawned effect is destroyed once one cycle of its main duration has elapsed.
		Object.Destroy(effect.gameObject, effect.main.duration);
	}

	private IEnumerator PressButton(Color startColor)
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		float startTime = Time.time;
		float duration = 0.25f;
		while (Time.time < startTime + duration)
		{
			sprite.color = Color.Lerp(startColor, Color.white, (Time.time - startTime) / duration);
			yield return new WaitForEndOfFrame();
		}
		sprite.color = Color.white;
	}

	public void AddAI()
	{
		// Scans from the last selector backwards, so a new AI takes the highest-indexed free slot;
		// with no free slot nothing happens.
		for (int i = CanvasMenu.instance.playerSelecters.Count - 1; i >= 0; i--)
		{
			if (!CanvasMenu.instance.playerSelecters[i].isAssigned)
			{
				CanvasMenu.instance.playerSelecters[i].SetupRandomAI();
				break;
			}
		}
	}

	public void RemoveAI()
	{
		// Scans forwards and calls StartAssignment on the first AI slot found, touching at most
		// one slot per hit.
		for (int i = 0; i < CanvasMenu.instance.playerSelecters.Count; i++)
		{
			if (CanvasMenu.instance.playerSelecters[i].isAIslot)
			{
				CanvasMenu.instance.playerSelecters[i].StartAssignment();
				break;
			}
		}
	}

	public void RemoveSlot()
	{
		for (int i = CanvasMenu.instance.playerSelecters.Count - 1; i >= 0; i--)
		{
			if (CanvasMenu.instance.playerSelecters[i].isAssigned)
			{
				CanvasMenu.instance.playerSelecters[i].StartAssignment();
				break;
			}
		}
	}
}
