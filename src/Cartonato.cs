/*
 * A character that reports itself as always immortal and takes its instrument from the first child
 * of "instrument_pos" during Awake; its other hooks have empty bodies.
 */
using UnityEngine;

public class Cartonato : CharacterInterface
{
	public bool isImmortal => true;

	protected void Awake()
	{
		instrument_pos = base.transform.Find("instrument_pos");
		SetCartonatoInstrument();
	}

	public void SetCartonatoInstrument()
	{
		currentInstrument = instrument_pos.GetChild(0).GetComponent<Instrument>();
	}

	protected void OnDestroy()
	{
	}

	protected void FixedUpdate()
	{
	}

	protected void LateUpdate()
	{
	}

	public void SetVisible(bool visible)
	{
	}

	public void Throw(Vector3 velocity, float maxDuration = 2f)
	{
	}
}
