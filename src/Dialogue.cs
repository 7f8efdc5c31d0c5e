/*
 * Drives a world-space dialogue panel through its children found by name: cached text and name
 * meshes, one icon sprite drawn on both "icon" and "icon_bg", and a cursor moved along x.
 */
using UnityEngine;

public class Dialogue : MonoBehaviour {
	private TextMesh text, textName;

    private void Awake() {
		text = transform.Find("text").GetComponent<TextMesh>();
		textName = transform.Find("name").GetComponent<TextMesh>();
	}

	public void SetIcon(Sprite icon) {
		transform.Find("icon").GetComponent<SpriteRenderer>().sprite = transform.Find("icon_bg").GetComponent<SpriteRenderer>().sprite = icon;
    }

	public void SetText(string text) {
		this.text.text = text;
    }

	public void SetName(string name) {
		textName.text = name;
		}

	/// <summary>
	/// Clamps the cursor to -4.5..4.5 local units, so 6 becomes 4.5 and -7 becomes -4.5.
	/// </summary>
	public void SetCursorX(float cursorPosition=0) {
		if(cursorPosition > 4.5f) {
			cursorPosition = 4.5f;
        }
		if(cursorPosition < -4.5f) {
			cursorPosition = -4.5f;
		}
		transform.Find("dialogue_cursor").localPosition = new Vector2(cursorPosition, 0);
	}
}
