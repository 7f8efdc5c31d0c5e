using UnityEngine;

/// <summary>
/// A stage that comes down at the end with the standings: each fighter gets a podium sign with
/// its place, shown from the last place up to the winner.
/// </summary>
public class ScoreboardElevator : Stage
{
    public float delayBetweenPlaces = 0.5f;

    public void ShowScores()
    {
        CharacterInterface[] ranking = GMode.GetSortedPlayersByHigherScore();
        for (int i = 0; i < ranking.Length; i++)
        {
            PodiumScore podium = Instantiate(CTools.instance.podiumScore, ranking[i].transform.position + Vector3.up * 2.5f, Quaternion.identity, ranking[i].transform).GetComponent<PodiumScore>();
            podium.ShowPodium(i, (ranking.Length - 1 - i) * delayBetweenPlaces);
        }
    }
}
