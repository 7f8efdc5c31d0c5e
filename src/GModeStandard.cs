/*
 * Standard mode. It adds a timed power-up that respawns only after the previous one is gone,
 * per-frame random item throws from the base class, and stage platforms that descend for each
 * refrain of the current song. Its Start waits for the base Start (spawning, dialogue, music)
 * before starting the refrain routine and the power-up and item timers. The first power-up can
 * come about 4 + power_up_time seconds later, and the first item 15–29 s after Start.
 */
using System.Collections;
using UnityEngine;



public class GModeStandard : GMode
{
    public GameObject power_up;
    public Transform power_up_spawn;

    /// <summary>
    /// Seconds between power-up attempts; the first attempt waits 4 seconds longer.
    /// </summary>
    public float power_up_time = 45;
    private float nextPowerUp;
    private GameObject spawnedPowerUp;
    private bool isSpawning;
    private float stage_elevator_duration = 20;
    private int stage_apparitionsCount;

    /// <summary>
    /// Setting nextItemSpawn to a positive time is what turns on the base class's automatic item
    /// throws.
    /// </summary>
    protected IEnumerator Start()
    {
        yield return base.Start();
        StartCoroutine(StageApparitionsRoutine());
        nextPowerUp = Time.time + 4 + power_up_time;
        nextItemSpawn = Time.time + Random.Range(15, 30);
    }
    private void FixedUpdate()
    {
        PowerUpCheck();
    }
    private void Update()
    {
        TrySpawnItem();
    }

    /// <summary>
    /// The timer starts counting only when nextPowerUp exceeds 1, which Start ensures. On expiry
    /// the timer is reset even if the spawn is blocked, so a crowded spawn point delays the
    /// power-up by a whole interval. While a power-up exists, the timer is pushed forward every
    /// step, so the next interval starts only once it has been destroyed.
    /// </summary>
    public void PowerUpCheck()
    {
        if (nextPowerUp > 1 && Time.time > nextPowerUp)
        {
            ResetSpawnTime();
            if (spawnedPowerUp == null && !isSpawning && IsPowerUpSpawnClear())
            {
                StartCoroutine(SpawnPowerUp());
            }
        }
        if (spawnedPowerUp != null) // power up called
        {
            ResetSpawnTime();
        }
    }
    private void ResetSpawnTime()
    {
        nextPowerUp = Time.time + power_up_time;
    }

    /// <summary>
    /// isSpawning covers the 0.15 s delay, so PowerUpCheck cannot start a second spawn before
    /// spawnedPowerUp is assigned.
    /// </summary>
    private IEnumerator SpawnPowerUp()
    {
        isSpawning = true;
        yield return new WaitForSeconds(0.15f);

        spawnedPowerUp = Instantiate(power_up, power_up_spawn.position, power_up_spawn.rotation);
        isSpawning = false;
    }

    /// <summary>
    /// Blocks the spawn while any character is within 2 units of the spawn point; Vector2.Distance
    /// ignores z.
    /// </summary>
    public bool IsPowerUpSpawnClear()
    {
        foreach (CharacterInterface item in CharacterInterface.characters)
        {
            if (Vector2.Distance(power_up_spawn.position, item.transform.position) < 2f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// For each refrain, it polls until the song clock is within 5 s of the refrain start. Because
    /// the descent takes 5 s, the platform lands about when the refrain begins. The loop advances
    /// because StageElevatorRoutine increments the counter.
    /// </summary>
    private IEnumerator StageApparitionsRoutine()
    {
        Stage.OnGameResetted();
        while (stage_apparitionsCount < currentMusic.refrains.Length)
        {
            yield return new WaitForSeconds(0.3f);
            stage_elevator_duration = currentMusic.refrains[stage_apparitionsCount].duration;
            float nextTime = currentMusic.refrains[stage_apparitionsCount].time;
            while (MusicSheet.clipTime < nextTime - 5)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return StageElevatorRoutine(stage_elevator_duration, Random.Range(-map_width / 3, map_width / 3), map_ground);
        }
    }
    /// <summary>
    /// Lowers a platform to 1.5 above the ground and lights it after 0.5 s. The lit time comes from
    /// stage_elevator_duration, which the refrain loop sets before calling. The platform is then
    /// dimmed, raised back to its spawn point and destroyed.
    /// </summary>
    protected IEnumerator StageElevatorRoutine(float duration, float xSpawnPosition, float yDestionationPosition)
    {
        stage_apparitionsCount++;
        Vector3 spawnPos = new Vector3(xSpawnPosition, 8, 0);
        Vector3 endPos = new Vector3(xSpawnPosition, yDestionationPosition + 1.5f, 0);

        StageElevator palco = Instantiate(CTools.instance.stage_elevator_standard, spawnPos, Quaternion.identity).GetComponent<StageElevator>();
        yield return MoveObjectFromTo(palco.transform, palco.transform.position, endPos, 5);

        yield return new WaitForSeconds(0.5f);
        palco.SetLightPower(true);

        yield return new WaitForSeconds(stage_elevator_duration);
        palco.SetLightPower(false);


        yield return new WaitForSeconds(0.5f);
        yield return MoveObjectFromTo(palco.transform, palco.transform.position, spawnPos, 5);


        Destroy(palco.gameObject);
    }

    public override string GameModeName()
    {
        return "Standard";
    }



    /// <summary>
    /// The two yellow spheres mark the map edges at ±map_width/2, and the third marks the ground
    /// height.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(Vector3.right * (map_width / 2), map_width / 40);
        Gizmos.DrawSphere(-Vector3.right * (map_width / 2), map_width / 40);
        Gizmos.DrawSphere(Vector3.up * map_ground, map_width / 40);
    }
}
