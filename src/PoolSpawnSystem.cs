using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A room's spawner. Its pool is the inactive enemies that are its children; each wave takes its
/// count of them out of the pool, and dead enemies come back through ReturnEnemy.
/// </summary>
public class PoolSpawnSystem : MonoBehaviour
{
    // how many enemies each wave takes from the pool
    public List<int> CountEnemiesInWaves;

    // one entry a wave, set when none of that wave is left
    public bool[] ClearWaves;
    public bool AllWavesFinish;

    // drops handed out in order, one of each to every spawned enemy while they last
    public List<GameObject> DropsHealth;
    public List<GameObject> DropsAmmo;

    private int NextWave;
    private int CountAliveEnemies;
    private int NextDropHealth;
    private int NextDropAmmo;

    void Start()
    {
        ClearWaves = new bool[CountEnemiesInWaves.Count];
    }

    /// <summary>
    /// Starts the next wave: its count of enemies leaves the pool at the spawner. A wave with no
    /// enemy to spawn is clear at once. After the last wave it does nothing.
    /// </summary>
    public void ActivateNextWave()
    {
        if (NextWave >= CountEnemiesInWaves.Count)
        {
            return;
        }

        int count = CountEnemiesInWaves[NextWave];
        NextWave++;

        // The children are collected first, because un-parenting changes the child list.
        List<GameObject> pool = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (!child.activeSelf && (child.GetComponent<EnemyAI>() || child.GetComponent<KamikadzeAI>() || child.GetComponent<ShooterAI>()))
            {
                pool.Add(child);
            }
        }

        for (int i = 0; i < count && i < pool.Count; i++)
        {
            SpawnEnemy(pool[i]);
        }

        if (CountAliveEnemies <= 0)
        {
            WaveClear();
        }
    }

    private void SpawnEnemy(GameObject enemy)
    {
        EnemyAI m_EnemyAI = enemy.GetComponent<EnemyAI>();
        KamikadzeAI m_KamikadzeAI = enemy.GetComponent<KamikadzeAI>();
        ShooterAI m_ShooterAI = enemy.GetComponent<ShooterAI>();

        // The enemy must know its spawner to come back to it.
        if (m_EnemyAI)
        {
            m_EnemyAI.m_PoolSpawnSystem = this;
        }
        else if (m_KamikadzeAI)
        {
            m_KamikadzeAI.m_PoolSpawnSystem = this;
        }
        else
        {
            m_ShooterAI.m_PoolSpawnSystem = this;
        }

        // Only the melee and kamikaze enemies carry drops.
        if (m_EnemyAI || m_KamikadzeAI)
        {
            if (NextDropHealth < DropsHealth.Count)
            {
                if (m_EnemyAI) m_EnemyAI.SetDropHealth(DropsHealth[NextDropHealth]);
                else m_KamikadzeAI.SetDropHealth(DropsHealth[NextDropHealth]);
                NextDropHealth++;
            }

            if (NextDropAmmo < DropsAmmo.Count)
            {
                if (m_EnemyAI) m_EnemyAI.SetDropAmmo(DropsAmmo[NextDropAmmo]);
                else m_KamikadzeAI.SetDropAmmo(DropsAmmo[NextDropAmmo]);
                NextDropAmmo++;
            }
        }

        enemy.transform.parent = null;
        enemy.transform.position = transform.position;
        enemy.SetActive(true);

        CountAliveEnemies++;
    }

    /// <summary>
    /// Called by a dying enemy once it is back under the spawner.
    /// </summary>
    public void ReturnEnemy()
    {
        CountAliveEnemies--;

        if (CountAliveEnemies <= 0)
        {
            WaveClear();
        }
    }

    private void WaveClear()
    {
        // Every wave started so far is over, even if a later one began before it was cleared.
        for (int i = 0; i < NextWave && i < ClearWaves.Length; i++)
        {
            ClearWaves[i] = true;
        }

        if (NextWave >= CountEnemiesInWaves.Count)
        {
            AllWavesFinish = true;
        }
    }
}
