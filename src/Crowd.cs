using UnityEngine;

/// <summary>
/// The audience below the stage. Fighters and items are launched from its height, and it jumps
/// for joy for a moment whenever someone dies.
/// </summary>
public class Crowd : MonoBehaviour
{
    private static Crowd current;

    public Transform[] people = new Transform[0];
    public float exultDuration = 1.5f;
    private float exultEnd;

    void Awake()
    {
        current = this;
    }

    public static void MakeCrowdEsult()
    {
        if (current)
        {
            current.exultEnd = Time.time + current.exultDuration;
        }
    }

    private bool isExulting
    {
        get { return Time.time < exultEnd; }
    }

    void Update()
    {
        for (int i = 0; i < people.Length; i++)
        {
            // Each one bounces on its own beat while the crowd exults.
            float jump = isExulting ? Mathf.Abs(Mathf.Sin(Time.time * 10f + i)) * 0.4f : 0f;
            people[i].localPosition = new Vector3(people[i].localPosition.x, jump, people[i].localPosition.z);
        }
    }
}
