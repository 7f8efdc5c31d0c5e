using UnityEngine;

/// <summary>
/// The lobby monitor beside the van: it shows a command heading and its details, and a loading
/// bar while a match starts.
/// </summary>
public class ConcertMonitor : MonoBehaviour
{
    public TextMesh title;
    public TextMesh body;
    public TextMesh loading;

    public void WriteCommand(string title, string body)
    {
        this.title.text = "> " + title;
        this.body.text = body;
    }

    /// <summary>
    /// Shows a bar of the given number of steps.
    /// </summary>
    public void StartLoading(int steps)
    {
        loading.text = "[" + new string('#', steps) + "]";
    }

    public void StopLoading()
    {
        loading.text = "";
    }
}
