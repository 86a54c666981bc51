/*
 * Spawns enemies in a limited wave. Each FixedUpdate counts objects tagged Enemy and spawns one at
 * a random spawn point while wavecount is positive, the player is alive, no cooldown runs and
 * fewer than maxcount exist; each spawn also starts a spawnTime cooldown.
 */
using UnityEngine;
using System.Collections;

public class EnemyCount : MonoBehaviour
{
    public float maxcount = 3f;
    public float spawnTime = 3f;
    public float wavecount;
    public GameObject spawn;
    public PlayerController m_PlayerHealth;
    public GameObject enemy;
    public Transform[] spawnPoints;
    public GameObject[] someObjects;
    public bool isWait;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        someObjects = GameObject.FindGameObjectsWithTag("Enemy");

        if (wavecount > 0f && m_PlayerHealth.CurrentHealth > 0f && !isWait && someObjects.Length < maxcount)
        {
            // Set before the coroutine starts so the next FixedUpdate cannot spawn again.
            isWait = true;
            StartCoroutine(Wait());
            Spawn();
            wavecount--;
        }
    }

    void Spawn()
    {
        int spawnPointIndex = Random.Range(0, spawnPoints.Length);
        Instantiate(enemy, spawnPoints[spawnPointIndex].position, spawnPoints[spawnPointIndex].rotation);
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(spawnTime);
        isWait = false;
    }
}
