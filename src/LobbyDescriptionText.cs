/*
 * Drives the lobby status text and two optional pop-up widgets from CanvasMenu's join and ready
 * counts. Start records each widget's X scale and collapses it to zero. Each FixedUpdate picks a
 * message, flags which widget should show and grows shown widgets back toward their recorded
 * width. It snaps unflagged widgets back to zero scale and inactive, so every reappearance grows
 * out from nothing.
 */
using UnityEngine;

public class LobbyDescriptionText : MonoBehaviour
{
    TextMesh text;
	public GameObject addAIWarning;
	public GameObject waitingPlayerNum;

	float addAIWarningSizeX = 1;
	float waitingPlayerNumSizeX = 1;
    void Start()
    {
        text = GetComponent<TextMesh>();
		if(addAIWarning)
		{
			addAIWarningSizeX = addAIWarning.transform.localScale.x;
			addAIWarning.transform.localScale = new Vector3(0, addAIWarning.transform.localScale.y, addAIWarning.transform.localScale.z);
		}
		if(waitingPlayerNum)
		{
			waitingPlayerNumSizeX = waitingPlayerNum.transform.localScale.x;
			waitingPlayerNum.transform.localScale = new Vector3(0, waitingPlayerNum.transform.localScale.y, waitingPlayerNum.transform.localScale.z);
		}
    }

    void FixedUpdate()
    {
        bool hideAddAI = false;
        bool hideWaiting = false;
		int currentPlayersOnScene = CanvasMenu.CountTotalReady();

		if(CanvasMenu.AllJoinedAndReady())
		{
			// Everyone has joined but exactly one is ready: show the add-AI prompt and ask for
			// another player.
			if(currentPlayersOnScene == 1)
			{
				if(addAIWarning != null)
				{
					if(!addAIWarning.activeSelf)
						addAIWarning.SetActive(true);

					// The factor Time.deltaTime*20 closes a fixed share of the gap per step. With
					// a 0.02 s physics step it is 0.4, so a width of 1 goes 0, 0.4, 0.64 and so
					// on.
					addAIWarning.transform.localScale = new Vector3(Mathf.Lerp(addAIWarning.transform.localScale.x, addAIWarningSizeX, Time.deltaTime*20), addAIWarning.transform.localScale.y, addAIWarning.transform.localScale.z);
				}

				hideAddAI = true;
				text.text = Language.WaitingForAnther();
			}
			else
			{
				text.text = "";
			}
		}
		else
		{
			if(currentPlayersOnScene > 0 )
			{
				if(waitingPlayerNum)
				{
					// Writes the ready count into every child that carries a TextMesh.
					foreach(Transform child in waitingPlayerNum.transform)
					{
						if(child.GetComponent<TextMesh>())
							child.GetComponent<TextMesh>().text = currentPlayersOnScene.ToString();
					}
					if(!waitingPlayerNum.activeSelf)
						waitingPlayerNum.SetActive(true);

					waitingPlayerNum.transform.localScale = new Vector3(Mathf.Lerp(waitingPlayerNum.transform.localScale.x, waitingPlayerNumSizeX, Time.deltaTime*20), waitingPlayerNum.transform.localScale.y, waitingPlayerNum.transform.localScale.z);

				}
				hideWaiting = true;
			}

			text.text = Language.WaitingForFighters();
		}

		// Alpha pulses between 0.5 and 1, because (1+sin)/4 spans 0 to 0.5.
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0.5f + ((1+Mathf.Sin(Time.time*3))/4));

		if(addAIWarning != null && !hideAddAI && addAIWarning.activeSelf)
		{
			addAIWarning.transform.localScale = new Vector3(0, addAIWarning.transform.localScale.y, addAIWarning.transform.localScale.z);
			addAIWarning.SetActive(false);
		}
		if(waitingPlayerNum != null && !hideWaiting && waitingPlayerNum.activeSelf)
		{
			waitingPlayerNum.transform.localScale = new Vector3(0, waitingPlayerNum.transform.localScale.y, waitingPlayerNum.transform.localScale.z);
			waitingPlayerNum.SetActive(false);
		}
    }
}
