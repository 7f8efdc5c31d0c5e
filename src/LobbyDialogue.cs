/*
 * Speech bubble that sets all its text meshes at once and can destroy itself after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyDialogue : MonoBehaviour
{
	public TextMesh[] texts;

    // Update is called once per frame
    void Update()
    {
        // A parent X scale of -1 gives -1 here and +1 in world space, so the text is not mirrored.
        transform.localScale = new Vector3(transform.parent.localScale.x, 1, 1);
    }

	public void SetText(string text)
	{
		foreach(TextMesh tm in texts)
		{
			tm.text = text;
		}
	}

	public void DestroyIn(float time)
	{
		StartCoroutine(DestroyInCR(time));
	}

	IEnumerator DestroyInCR(float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
