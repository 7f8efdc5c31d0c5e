/*
 * Spins a round menu. The active buttons are spread evenly around a circle, the left stick turns
 * the pivot to the next or previous one over 0.4 s, and Accept triggers the pointed button. The
 * active list is rebuilt on each turn, so showing or hiding buttons changes the spacing. isMoving
 * blocks input and new turns until a turn finishes, so holding the stick repeats turns.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class VinylMenu : MonoBehaviour {

	public Button[] menus;
	private Button[] activeMenus;
	public Transform vinylPivot;
	private int menuCount {
		get{return activeMenus.Length;}
	}
	private float rotationAngle {
		// With no active menu this divides by zero.
		get{return 360f/menuCount;}
	}
	private int currentPointed;
	/// <summary>
	/// Counts steps without wrapping. The pivot angle is this count times the step angle, so it can
	/// pass 360 or go negative.
	/// </summary>
	private int currentRotation;

	private bool isMoving = false;

	

	void Start() {
		Reset ();
	}

	void Update() {
		if (!isMoving) {
			if (GamepadsAPI.gamepads [0].GetAxis (ControllerAxis.LeftStickX) > 0.5f) {
				RotateRight ();
			} else if (GamepadsAPI.gamepads [0].GetAxis (ControllerAxis.LeftStickX) < -0.5f) {
				RotateLeft ();
			} else if (GamepadsAPI.gamepads[0].GetButtonDown(ControllerButton.Accept)) {
				OpenCurrentMenu();
			}
		}
	}

	void OpenCurrentMenu() {
		activeMenus [currentPointed].onClick.Invoke ();
		CTools.soundEffects.PlayOneShot (CTools.instance.clickButton);
	}

	void Reset() {
		UpdateMenuCount ();
		currentPointed = 0;
		currentRotation = 0;
		vinylPivot.transform.localEulerAngles = new Vector3 (0, 0, 0);
	}

	public void UpdateMenuCount() {
		List<Button> menuList = new List<Button> ();
		for (int i = 0; i < menus.Length; i++) {
			if (menus [i].gameObject.activeSelf) {
				menuList.Add(menus[i]);
			}
		}
		activeMenus = menuList.ToArray ();
		menuList.Clear ();
		for (int i = 0; i < activeMenus.Length; i++) {
			// Button i sits at -i steps, so a pivot angle of i steps brings it to a net angle of
			// 0. E.g. with 4 buttons the step is 90 degrees.
			activeMenus[i].transform.localEulerAngles = new Vector3(0, 0, -i * rotationAngle);
		}
	}

	public void RotateRight() {
		StartCoroutine(NavigateMenu(true));
	}

	public void RotateLeft() {
		StartCoroutine(NavigateMenu(false));
	}

	IEnumerator NavigateMenu(bool right) {
		if (!isMoving) {
			isMoving = true;
			UpdateMenuCount();
			// Taken after the menu count is refreshed, so a changed count also moves the start
			// angle.
			float startRotation = currentRotation * rotationAngle;
			if(right) {
				currentPointed++;
				if(currentPointed >= menuCount) {
					// currentPointed wraps at the ends, unlike currentRotation.
					currentPointed = 0;
				}
				currentRotation++;
			} else {
				currentPointed--;
				if(currentPointed < 0) {
					currentPointed = menuCount - 1;
				}
				currentRotation--;
			}

			float endTime = Time.time + 0.4f;
			float startTime = Time.time;
			while (Time.time < endTime) {
				//smooth rotation towards the new menu
				float step = (Time.time - startTime) / (endTime - startTime);
				vinylPivot.transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(startRotation, currentRotation * rotationAngle, step));
				yield return new WaitForEndOfFrame();
			}
			// Snaps to the exact end angle, since the last frame may stop short of it.
			vinylPivot.transform.localEulerAngles = new Vector3(0, 0, currentRotation * rotationAngle);
			isMoving = false;
		}
	}
}
