/*
 * Watches a set of spawners from two coroutines that poll every half second. One opens the next
 * teleport point each time every spawner has cleared the current wave. The other waits until every
 * spawner reports all waves finished. It then plays the holo screen animation, unblocks the
 * interactive objects and sets RoomClear, which ends its loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManagerSpawns : MonoBehaviour
{
    public List<PoolSpawnSystem> Spawns;
    public GameObject[] PointsActivateAfterFinishWave;
    bool[] FinishWaves;
    public ControlInteractiveObjects InteractiveObjectsHolo;
    Animation HoloScreen;

    public bool RoomClear;
    public int CurrentWave;
    public Animation sound;

  

    void Start()
    {
        FinishWaves = new bool[Spawns.Count];

        HoloScreen = InteractiveObjectsHolo.transform.parent.GetComponent<Animation>();

        StartCoroutine(CheckRoomClear());
        StartCoroutine(CheckFinishWave());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator CheckFinishWave()
    {
        // Each spawner's ClearWaves must have an entry for every wave index below the number of
        // points.
        while (CurrentWave < PointsActivateAfterFinishWave.Length)
        {
            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < Spawns.Count; i++)
            {
                // Any spawner before the last that has not finished breaks the scan, so the last
                // spawner is checked only after all earlier ones passed. With three spawners where
                // the second is not clear, nothing happens this tick.
                if (i!=Spawns.Count-1)
                {
                    if (!Spawns[i].ClearWaves[CurrentWave]) break;
                }
                else
                {
                    if (Spawns[i].ClearWaves[CurrentWave])
                    {
                        ActivatePointsTeleport();
                        if (sound)
                        {
                            sound.Play("out");
                        }
                    }
                }
            }
        }
    }

    IEnumerator CheckRoomClear()
    {
        while (!RoomClear)
        {
            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < Spawns.Count; i++)
            {
                if (i != Spawns.Count - 1)
                {
                    if (!Spawns[i].AllWavesFinish) break;
                }
                else
                {
                    if (Spawns[i].AllWavesFinish)
                    {
                        ActivateHoloScreen();
                        RoomClear = true;
                    }
                }
            }
        }
    }

    void ActivateHoloScreen()
    {
        HoloScreen.Play();
        InteractiveObjectsHolo.Unblock();

    }

    void ActivatePointsTeleport()
    {
        PointsActivateAfterFinishWave[CurrentWave].SetActive(true);
        CurrentWave++;
    }
}
