/*
 * While the tutorial room is active, spawns a random prefab at spawnPosition every 5 seconds, once
 * the previous item is gone or has gained a parent. Outside the room it destroys the item and
 * keeps pushing the next spawn 1.5 seconds ahead.
 */
using UnityEngine;

public class TutorialItemSpawner : MonoBehaviour
{
    public GameObject[] itemsToSpawn;
    public Transform spawnPosition;
    private float nextAvailableSpawn = 0f;
    private GameObject spawnedItem;

    void FixedUpdate()
    {
        if (!MusicSheetTutorial.isOnTutorialRoom)
        {
            if (spawnedItem != null)
                Destroy(spawnedItem);
            nextAvailableSpawn = Time.time + 1.5f;
            return;
        }

        // An item that has been given a parent counts as taken, so a new one may spawn.
        if (spawnedItem == null || spawnedItem.transform.parent != null)
        {
            if (Time.time > nextAvailableSpawn)
            {
                nextAvailableSpawn = Time.time + 5f;
                spawnedItem = Instantiate(itemsToSpawn[Random.Range(0, itemsToSpawn.Length)], spawnPosition.transform.position, Quaternion.identity);
            }
        }
    }
}
