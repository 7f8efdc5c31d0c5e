/*
 * Shows floating feedback above a character: a rating for each played note that rises and fades, a
 * team colour marker and a final attack charge bar. NotePlayed and NoteFailed open a show window,
 * and FixedUpdate animates the text across it and hides it afterwards. FixedUpdate also copies the
 * parent's x scale, so the indicator flips with the character.
 */
using UnityEngine;

public class CharacterIndicator : MonoBehaviour
{
	private static float noteTextStartY = 1.855f;

	private static float noteTextEndY = 2.5f;

	public TextMesh noteText;

	public SpriteRenderer teamColorSprite;

	public Transform finalAttackBar;

	private float startShowTime;

	private float stopShowTime;

	private void Awake()
	{
		SetTeamColor(Color.clear);
		noteText.gameObject.AddComponent<TextOutline>();
		OnFinalAttackChargeUpdated(0f);
	}

	public void NotePlayed(float noteScore, float duration = 0.5f)
	{
		// Ratings appear only when the rhythm helper setting is on or on the main menu, and only
		// while the music sheet has a note.
		if (SavableData.GetSettings().enableRhythmHelper || CTools.onMainMenu)
		{
			if (!MusicSheet.HaveNote())
			{
				return;
			}
			startShowTime = Time.time;
			stopShowTime = Time.time + duration;
			// Score bands: exactly 0 counts as missed, then thresholds at 0.25, 0.5, 0.75 and
			// 0.99; a score of 0.8 falls below 0.99 and shows good.
			if (noteScore == 0f)
			{
				noteText.text = Language.note_missed();
				noteText.color = new Color(0.5f, 0f, 0f, 1f);
			}
			else if (noteScore < 0.25f)
			{
				noteText.text = Language.note_awful();
				noteText.color = new Color(0.75f, 0f, 0f, 1f);
			}
			else if (noteScore < 0.5f)
			{
				noteText.text = Language.note_bad();
				noteText.color = new Color(0.95f, 0f, 0f, 1f);
			}
			else if (noteScore < 0.75f)
			{
				noteText.text = Language.note_ok();
				noteText.color = new Color(0.6f, 0.6f, 0f, 1f);
			}
			else if (noteScore < 0.99f)
			{
				noteText.text = Language.note_good();
				noteText.color = new Color(0.3f, 0.7f, 0f, 1f);
			}
			else
			{
				noteText.text = Language.note_awesome();
				noteText.color = new Color(0f, 0.8f, 0f, 1f);
			}
		}
	}

	public void NoteFailed(float duration = 0.5f)
	{
		startShowTime = Time.time;
		stopShowTime = Time.time + duration;
		noteText.text = "MISSED";
		noteText.color = new Color(0.5f, 0f, 0f, 1f);
	}

	public void OnFinalAttackChargeUpdated(float newCharge)
	{
		finalAttackBar.transform.localScale = new Vector3(newCharge, 1f, 1f);
		// The bar's parent is hidden whenever the charge is zero or below, so the call from Awake
		// with 0 starts it hidden.
		finalAttackBar.parent.gameObject.SetActive(newCharge > 0f);
	}

	public void SetTeamColor(Color color)
	{
		if (color == Color.clear)
		{
			teamColorSprite.gameObject.SetActive(value: false);
		}
		else
		{
			teamColorSprite.gameObject.SetActive(value: true);
		}
		teamColorSprite.color = new Color(color.r, color.g, color.b, 0.75f);
	}

	private void FixedUpdate()
	{
		if (Time.time > stopShowTime)
		{
			if (noteText.gameObject.activeSelf)
			{
				noteText.gameObject.SetActive(value: false);
			}
		}
		else
		{
			if (!noteText.gameObject.activeSelf)
			{
				noteText.gameObject.SetActive(value: true);
			}
			// Progress runs from 0 to 1 across the window; halfway through a 0.5 s show, the text
			// sits at y 2.1775 with alpha 0.5.
			float progress = (Time.time - startShowTime) / (stopShowTime - startShowTime);
			noteText.transform.localPosition = new Vector3(0f, Mathf.Lerp(noteTextStartY, noteTextEndY, progress), 0f);
			noteText.color = new Color(noteText.color.r, noteText.color.g, noteText.color.b, 1f - progress);
		}
		base.transform.localScale = new Vector3(base.transform.parent.localScale.x, 1f, 1f);
	}
}
