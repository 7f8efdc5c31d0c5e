/*
 * Drives the orthographic game camera each physics step. It gathers the controllable characters,
 * the active stages and the live crowd launchers into a point list, then eases toward the centre
 * and size of their bounding box. During dialogue it takes the focus point and size from
 * DialogueManager. The position is clamped to a square range and a decaying shake is added. The
 * static Shake and SlowDownTime calls go through the instance set in Start, and FixedUpdate
 * restores normal time once the slowdown's unscaled end time passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;


public class GameCamera : MonoBehaviour
{
    private static GameCamera instance = null;

    public static bool followPlayers
    {
        get
        {
            
            return !CTools.onDialogue ;
        }
    }

    /// <summary>
    /// Used when no one is being followed and no dialogue focus applies.
    /// </summary>
    float standardSize = 5;
    public static float minZoom = 4f;
    /// <summary>
    /// Half-width of the square the camera centre is clamped to on each axis.
    /// </summary>
    public float maxCameraMovements = 3;
    Vector3 standardPos = new Vector3(0, 0, -10f);

    private void Awake()
    {
        CTools.mainCamera = GetComponent<Camera>();
    }

    void Start()
    {
		GetComponent<PostProcessingBehaviour>().enabled= true;
        instance = this;
    }

    /// <summary>
    /// Filled and cleared within each FixedUpdate, so the Point* helpers only see data while that
    /// step runs.
    /// </summary>
    List<Vector2> points = new List<Vector2>();
    private float shakeEndTime;
    private float shakeStartTime;
    private float slowDownEndTime;


    void FixedUpdate()
    {
        Vector3 pos = standardPos;
        float size = standardSize;
        if (followPlayers && CharacterInterface.characters.Count > 0)
        {
            for (int i = 0; i < CharacterInterface.characters.Count; i++)
            {
                if (CharacterInterface.characters[i].canBeControlled)
                {
                    points.Add(CharacterInterface.characters[i].GetCameraCenter());
                }
            }
            for (int i = 0; i < Stage.stages.Count; i++)
            {
                if (Stage.stages[i].isStageActive)
                {
                    points.Add(Stage.stages[i].GetStageCenter());
                }
            }
            for (int i = 0; i < CrowdToStageLauncher.launchers.Count; i++)
            {
                if (CrowdToStageLauncher.launchers[i] != null)
                {
                    points.Add(CrowdToStageLauncher.launchers[i].transform.position);
                }
            }
            pos = CenterOfPoints();
            if (AtLeastOnePlayerFree())
            {
                float y = PointAtTOP().y - PointAtBOTTOM().y;
                float x = PointAtRIGHT().x - PointAtTLEFT().x;
                // Size is half the larger of 1.3 × height and width, plus 0.5. For a box 4 high
                // and 6 wide, 5.2 loses to 6, giving 3.5, which the minZoom clamp then raises to
                // 4.
                size = ((y * 1.3f > x) ? y * 1.3f : x) / 2f + 0.5f;

                if (size > 8f)
                {
                    size = 8f;
                }
            }
            else
            {
                size = 5f;
                pos = new Vector3(0, 0, transform.position.z);
            }

            if (size < minZoom)
            {
                size = minZoom;
            }

            if (size > 100f)
            {
                size = 100f;
            }
        }
        else if (CTools.onDialogue && DialogueManager.cameraFocused)
        {
            size = DialogueManager.fov;
            pos = DialogueManager.focusedPoint;
        }

        // Assigning a Vector2 drops pos.z, but only pos.x and pos.y are used below.
        if (pos.x > maxCameraMovements)
        {
            pos = new Vector2(maxCameraMovements, pos.y);
        }
        if (pos.x < -maxCameraMovements)
        {
            pos = new Vector2(-maxCameraMovements, pos.y);
        }

        if (pos.y > maxCameraMovements)
        {
            pos = new Vector2(pos.x, maxCameraMovements);
        }
        if (pos.y < -maxCameraMovements)
        {
            pos = new Vector2(pos.x, -maxCameraMovements);
        }

        // The camera moves toward the target at 7 × the step time and zooms at 2 × the step time,
        // so zooming settles more slowly than panning.
        transform.position = Vector3.Lerp(transform.position, new Vector3(pos.x, pos.y, transform.position.z), Time.fixedDeltaTime * 7f);
        GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, size, Time.fixedDeltaTime * 2f);

        points.Clear();

        if (shakeEndTime > Time.time)
        {
            // power falls linearly from 1 at the shake's start to 0 at its end. It is added after
            // the easing, so the next step eases from the shaken position.
            float power = 1 - ((Time.time - shakeStartTime) / (shakeEndTime - shakeStartTime));
            transform.position += Vector3.right * Mathf.Sin(Time.time * 200) * 0.3f * power;
        }

        // Unscaled time is used because scaled time runs slow during the slowdown. While paused,
        // the pause menu's time scale is left alone.
        if (slowDownEndTime <= Time.unscaledTime && Time.timeScale != 1 && !PauseMenu.isPaused)
        {
            Time.timeScale = 1;
            // Scaling the physics step with timeScale keeps the number of physics steps per real
            // second unchanged.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
    }

    public bool AtLeastOnePlayerFree()
    {
        for (int i = 0; i < CharacterInterface.characters.Count; i++)
        {
            if (CharacterInterface.characters[i].canBeControlled)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Like the other three extreme-point helpers, it returns Vector2.zero when the list is empty.
    /// </summary>
    public Vector2 PointAtTOP()
    {
        Vector2 point = points.Count > 0 ? points[0] : Vector2.zero;
        for (int i = 0; i < points.Count; i++)
        {
            if (point.y < points[i].y)
            {
                point = points[i];
            }
        }
        return point;
    }
    public Vector2 PointAtBOTTOM()
    {
        Vector2 point = points.Count > 0 ? points[0] : Vector2.zero;
        for (int i = 0; i < points.Count; i++)
        {
            if (point.y > points[i].y)
            {
                point = points[i];
            }
        }
        return point;
    }
    public Vector2 PointAtTLEFT()
    {
        Vector2 point = points.Count > 0 ? points[0] : Vector2.zero;
        for (int i = 0; i < points.Count; i++)
        {
            if (point.x > points[i].x)
            {
                point = points[i];
            }
        }
        return point;
    }
    public Vector2 PointAtRIGHT()
    {
        Vector2 point = points.Count > 0 ? points[0] : Vector2.zero;
        for (int i = 0; i < points.Count; i++)
        {
            if (point.x < points[i].x)
            {
                point = points[i];
            }
        }
        return point;
    }

    /// <summary>
    /// The plain average of the given vectors; it returns zero for null or empty input.
    /// </summary>
    public Vector2 CenterOfVectors(Vector2[] vectors)
    {
        Vector2 v = Vector2.zero;
        if (vectors == null || vectors.Length == 0)
        {
            return v;
        }
        foreach (Vector2 item in vectors)
        {
            v += item;
        }
        return v / vectors.Length;
    }
    /// <summary>
    /// The centre of the bounding box, not the average, so a cluster of points does not pull the
    /// camera toward itself.
    /// </summary>
    public Vector2 CenterOfPoints()
    {
        return new Vector2((PointAtTLEFT().x + PointAtRIGHT().x) / 2, (PointAtTOP().y + PointAtBOTTOM().y) / 2);
    }

    /// <summary>
    /// Does nothing until Start has set the instance.
    /// </summary>
    public static void Shake(float shakeDuration = 0.3f)
    {
        if (instance != null)
        {
            instance.shakeEndTime = Time.time + shakeDuration;
            instance.shakeStartTime = Time.time;
        }
    }
    public static void SlowDownTime(float timeScale = 0.3f, float duration = 0.2f)
    {
        if (instance != null)
        {
            // A zero or negative scale is raised to 0.001, so the physics step stays above zero.
            if (timeScale <= 0)
            {
                timeScale = 0.001f;
            }
            Time.timeScale = timeScale;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            instance.slowDownEndTime = Time.unscaledTime + duration;
            Debug.Log(Time.timeScale);
        }
    }
}
