/*
 * Cycles the text of a UI Text, or failing that a TextMesh, on the same object through
 * translationsIDs. Each ID's localized string is shown for a slice of time measured from
 * originTime, which ResetOriginTime restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimedTranslation : MonoBehaviour
{
    public string[] translationsIDs;
    private Text txt;
    private TextMesh txtm;
    private float originTime;
    [Range(0.1f, 10f)]
    public float animationSpeed = 7f;

    private void Awake()
    {
        txt = GetComponent<Text>();
        txtm = GetComponent<TextMesh>();
    }

    void Update()
    {
        if(translationsIDs.Length > 0)
        {
            float timeFrame = (Time.time - originTime);
            if(txt != null)
            {
                // The index is elapsed seconds times animationSpeed, wrapped by the array length.
                // With speed 7 and three IDs, 0.5 s gives (int)3.5 = 3, and 3 % 3 = 0. The text is
                // assigned only when it differs.
                if (txt.text != Language.GetText(translationsIDs[(int)(timeFrame * animationSpeed) % translationsIDs.Length]))
                    txt.text = Language.GetText(translationsIDs[(int)(timeFrame * animationSpeed) % translationsIDs.Length]);
            }
            else if (txtm != null)
            {
                if (txtm.text != Language.GetText(translationsIDs[(int)(timeFrame * animationSpeed) % translationsIDs.Length]))
                    txtm.text = Language.GetText(translationsIDs[(int)(timeFrame * animationSpeed) % translationsIDs.Length]);
            }
        }
    }

    public void ResetOriginTime()
    {
        originTime = Time.time;
    }
}
